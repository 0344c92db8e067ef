/*
 * Stands in for the arena resource provider by answering both requests synchronously with
 * TestUtils.Arenas. Each Get method raises its matching event before returning, so handlers must
 * be subscribed before the call.
 */
using System;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Test;

namespace Assets.Scenes.Test.Mocks
{
    public class ArenaResourceDataProviderMock : IArenaResourceDataProvider
    {
        public void GetArenaResources()
        {
            OnArenaResourceReceived(new ArenaResourcesReceivedArgs(TestUtils.Arenas));
        }

        public void GetPlayerArenaResources()
        {
            OnPlayerArenaResourceReceived(new ArenaResourcesReceivedArgs(TestUtils.Arenas));
        }

        public event EventHandler<ArenaResourcesReceivedArgs> ArenaResourceReceived;
        public event EventHandler<ArenaResourcesReceivedArgs> PlayerArenaResourceReceived;

        protected virtual void OnArenaResourceReceived(ArenaResourcesReceivedArgs e)
        {
            // Copying the delegate into a local before the null check means a handler removed
            // between the check and the call cannot cause a null reference.
            EventHandler<ArenaResourcesReceivedArgs> handler = ArenaResourceReceived;
            handler?.Invoke(this, e);
        }

        protected virtual void OnPlayerArenaResourceReceived(ArenaResourcesReceivedArgs e)
        {
            EventHandler<ArenaResourcesReceivedArgs> handler = PlayerArenaResourceReceived;
            handler?.Invoke(this, e);
        }
    }
}
