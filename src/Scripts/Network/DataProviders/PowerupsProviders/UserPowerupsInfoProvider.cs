/*
 * Turns the user profile's power-up amounts into a PowerUpInfo array. GetInfo asks the profile
 * provider to load, and the provider's Received event is converted and re-raised as
 * UserBonusesReceived.
 */
using System;
using System.Linq;
using Assets.Scripts.Domain;

namespace Assets.Scripts.Network.DataProviders.PowerupsProviders
{
    public class UserPowerupsInfoProvider : IUserPowerupsInfoProvider, IDisposable
    {
        private IAsyncUserInfoProvider _userInfoProvider;

        public event EventHandler<UserBonusesInfoReceivedArgs> UserBonusesReceived;

        public UserPowerupsInfoProvider(IAsyncUserInfoProvider userInfoProvider)
        {
            _userInfoProvider = userInfoProvider;
            _userInfoProvider.Received += OnPowerUpsReceived;
        }

        private void OnPowerUpsReceived(object sender, UserInfoReceivedArgs e)
        {
            // Each key/value pair becomes one PowerUpInfo, with the key as the power-up and the
            // value as its amount.
            var powerUps = e.UserInfo.PowerUps.Select(kv => new PowerUpInfo
            {
                PowerUp = kv.Key,
                Amount = kv.Value
            }).ToArray();
            OnUserBonusesReceived(new UserBonusesInfoReceivedArgs(powerUps));
        }

        public void GetInfo()
        {
            _userInfoProvider.GetUserProfile(false);
        }

        protected virtual void OnUserBonusesReceived(UserBonusesInfoReceivedArgs e)
        {
            EventHandler<UserBonusesInfoReceivedArgs> handler = UserBonusesReceived;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Unsubscribes from the profile provider so it stops calling into this object.
        /// </summary>
        public void Dispose()
        {
            _userInfoProvider.Received -= OnPowerUpsReceived;
        }
    }
}
