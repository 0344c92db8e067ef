/*
 * Requests arena resources. The call returns nothing and is paired with the ArenaResourceReceived
 * event.
 */
using System;

namespace Assets.Scripts.Network.DataProviders
{
    public interface IArenaResourceDataProvider : IApiDataProvider
    {
        void GetArenaResources();

        event EventHandler<ArenaResourcesReceivedArgs> ArenaResourceReceived;
    }
}
