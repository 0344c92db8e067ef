/*
 * Gets a token and binds Facebook or Google accounts, each reporting through its own event. The
 * bind calls' user token defaults to null.
 */
using System;

namespace Assets.Scripts.Network.DataProviders
{
    public interface IAuthenticationProvider : IApiDataProvider
    {
        event EventHandler<TokenReceivedArgs> TokenReceived;

        event EventHandler<TokenReceivedArgs> FacebookBound;

        event EventHandler<TokenReceivedArgs> GoogleBound;

        void GetToken();

        void BindFacebook(string fbToken, string userToken = null);

        void BindGoogle(string googleToken, string userToken = null);
    }
}
