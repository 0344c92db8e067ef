/*
 * Test double that answers GetInfo synchronously. It raises UserBonusesReceived with
 * TestUtils.UserPowerups before returning, so handlers must subscribe beforehand or miss the data.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Network.DataProviders.PowerupsProviders;
using Assets.Scripts.Test;
using System;
namespace Assets.Scenes.Test.Mocks
{
    public class UserPowerupsInfoProviderMock : IUserPowerupsInfoProvider
    {
        public event EventHandler<UserBonusesInfoReceivedArgs> UserBonusesReceived;

        public void GetInfo()
        {
            OnUserBonusesReceived(new UserBonusesInfoReceivedArgs(TestUtils.UserPowerups));
        }

        protected virtual void OnUserBonusesReceived(UserBonusesInfoReceivedArgs e)
        {
            UserBonusesReceived?.Invoke(this, e);
        }
    }
}
