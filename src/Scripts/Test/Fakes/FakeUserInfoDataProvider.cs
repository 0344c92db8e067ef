/*
 * Stands in for the user profile service with synchronous replies. GetUserProfile raises Received
 * with the shared TestUtils.UserInfo whatever update holds. PostUserName raises UserNameChanged
 * without using the name.
 */
using System;
using Assets.Scripts.Domain;
using Assets.Scripts.Network.DataProviders;

namespace Assets.Scripts.Test.Fakes
{
    public class FakeUserInfoDataProvider : IAsyncUserInfoProvider
    {
        public event EventHandler<UserInfoReceivedArgs> Received;

        public UserInfo UserInfo { get; private set; }

        public DateTime LastUpdated { get; set; }
        public event Action UserNameChanged;
        public bool UserInfoAvailable { get; private set; }
        public bool IsPurchaser { get; set; }

        public void PostUserName(string name)
        {
            UserNameChanged?.Invoke();
        }

        public void GetUserProfile(bool update)
        {
            OnReceived(new UserInfoReceivedArgs(TestUtils.UserInfo));
        }

        /// <summary>
        /// Copying the delegate keeps a concurrent unsubscribe from nulling it between the check
        /// and the call.
        /// </summary>
        protected virtual void OnReceived(UserInfoReceivedArgs e)
        {
            var handler = Received;
            handler?.Invoke(this, e);
        }
    }
}
