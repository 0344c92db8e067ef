/*
 * Answers a level-up info request synchronously by raising LevelUpInfoReceived with
 * TestUtils.LevelUpResults before GetLevelUpInfo returns, so listeners must subscribe before
 * calling it.
 */
using System;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Test;

namespace Assets.Scenes.Test.Mocks
{
    public class LevelUpInfoDataProviderMock : ILevelInfoDataProvider
    {
        public void GetLevelUpInfo()
        {
            OnLevelUpInfoReceived(new LevelUpInfoReceivedArgs(TestUtils.LevelUpResults));
        }

        public event EventHandler<LevelUpInfoReceivedArgs> LevelUpInfoReceived;

        protected virtual void OnLevelUpInfoReceived(LevelUpInfoReceivedArgs e)
        {
            EventHandler<LevelUpInfoReceivedArgs> handler = LevelUpInfoReceived;
            handler?.Invoke(this, e);
        }
    }
}
