/*
 * Fetches the user profile and holds it with an availability flag and a settable last-update time.
 * It also posts new user names, with Received and UserNameChanged events.
 */
using Assets.Scripts.Domain;
using System;

namespace Assets.Scripts.Network.DataProviders
{
    public interface IAsyncUserInfoProvider : IApiDataProvider
    {
        event EventHandler<UserInfoReceivedArgs> Received;
        event Action UserNameChanged;

        UserInfo UserInfo { get; }

        DateTime LastUpdated { get; set; }

        bool UserInfoAvailable { get; }

        void PostUserName(string name);

        void GetUserProfile(bool update = false);
    }
}
