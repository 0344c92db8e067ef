/*
 * Requests level-up info, paired with an event carrying the received data.
 */
using System;

namespace Assets.Scripts.Network.DataProviders
{
    public interface ILevelInfoDataProvider : IApiDataProvider
    {
        void GetLevelUpInfo();

        event EventHandler<LevelUpInfoReceivedArgs> LevelUpInfoReceived;
    }
}
