/*
 * Calls the user/auth endpoint to obtain a game identity id and to link Facebook or Google
 * sign-ins to it. Each public method builds the same URL, posts through a coroutine started on the
 * async processor, and reports only through its own event: TokenReceived, FacebookBound or
 * GoogleBound. On success the event args get false with the identityId from the response. On
 * failure the exception is logged and the args get true with a null id, so subscribers must check
 * that flag before using the id.
 */
using System;
using Assets.Scripts.Configuration;
using Assets.Scripts.Errors.Exceptions;
using Assets.Scripts.Network.Client;
using Facebook.Unity;
using Newtonsoft.Json;
using UnityEngine;
using Assets.Scripts.Utils;

namespace Assets.Scripts.Network.DataProviders
{
    public class AuthenticationProvider : IAuthenticationProvider
    {
        private readonly AsyncProcessor _asyncProcessor;
        private IBuildConfig _buildConfig;
        public event EventHandler<TokenReceivedArgs> TokenReceived;

        public event EventHandler<TokenReceivedArgs> FacebookBound;
        public event EventHandler<TokenReceivedArgs> GoogleBound;

        public AuthenticationProvider(AsyncProcessor asyncProcessor, IBuildConfig buildConfig)
        {
            _asyncProcessor = asyncProcessor;
            _buildConfig = buildConfig;
        }

        public void GetToken()
        {
            var baseServiceUri = _buildConfig.WebServicesBaseUrl;
            Debug.Log("Start token request...");
            var url = string.Format("{0}/user/auth", baseServiceUri);
            Debug.LogFormat("Full Url = {0}", url);
            // No body is sent here, unlike the bind calls, which post a JSON PayLoad to the same
            // URL.
            var request = GameWebRequest.Post(url, null, null, _buildConfig);

            _asyncProcessor.StartCoroutine(request.StartRequest<AuthResponse>(
            x =>
            {
                OnTokenReceived(new TokenReceivedArgs(false, x.identityId));
            },
            ex =>
            {
                Debug.LogException(ex);
                OnTokenReceived(new TokenReceivedArgs(true, null));
            }));
        }

        protected virtual void OnTokenReceived(TokenReceivedArgs e)
        {
            // The other raisers in this class use the same copy-then-invoke pattern, so a
            // concurrent unsubscribe cannot null the delegate between check and call.
            EventHandler<TokenReceivedArgs> handler = TokenReceived;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Serialized by Json.NET into the bind request body; the lowercase property names become
        /// the JSON keys exactly as written.
        /// </summary>
        private class PayLoad
        {
            public string fbToken { get; set; }

            public string identityId { get; set; }

            public string authNetwork { get; set; }
        }

        /// <summary>
        /// Deserialization target for the auth response; only identityId is read from it.
        /// </summary>
        private class AuthResponse
        {
            public string identityId { get; set; }
        }

        /// <summary>
        /// When userToken is left null, Json.NET's default settings still write identityId into the
        /// body, with a null value.
        /// </summary>
        public void BindFacebook(string fbToken, string userToken = null)
        {
            var baseServiceUri = _buildConfig.WebServicesBaseUrl;
            Debug.Log("Start bind Facebook token to game token ...");
            var url = string.Format("{0}/user/auth", baseServiceUri);
            Debug.LogFormat("Full Url = {0}", url);

            var payload = JsonConvert.SerializeObject(new PayLoad()
            {
                identityId = userToken,
                fbToken = fbToken,
                authNetwork = "Facebook"
            });

            var request = GameWebRequest.Post(url, payload, null, _buildConfig);

            _asyncProcessor.StartCoroutine(request.StartRequest<AuthResponse>(
            x =>
            {
                OnFacebookBound(new TokenReceivedArgs(false, x.identityId));
            },
            ex =>
            {
                Debug.LogException(ex);
                OnFacebookBound(new TokenReceivedArgs(true, null));
            }));
        }

        protected virtual void OnFacebookBound(TokenReceivedArgs e)
        {
            EventHandler<TokenReceivedArgs> handler = FacebookBound;
            if (handler != null) handler(this, e);
        }


        public void BindGoogle(string googleToken, string userToken = null)
        {
            var baseServiceUri = _buildConfig.WebServicesBaseUrl;
            Debug.Log("Start bind Google token to game token ...");
            var url = string.Format("{0}/user/auth", baseServiceUri);
            Debug.LogFormat("Full Url = {0}", url);

            var payload = JsonConvert.SerializeObject(new PayLoad()
            {
                identityId = userToken,
                fbToken = googleToken,
                authNetwork = "Google"
            });

            var request = GameWebRequest.Post(url, payload, null, _buildConfig);

            _asyncProcessor.StartCoroutine(request.StartRequest<AuthResponse>(
            x =>
            {
                OnGoogleBound(new TokenReceivedArgs(false, x.identityId));
            },
            ex =>
            {
                Debug.LogException(ex);
                OnGoogleBound(new TokenReceivedArgs(true, null));
            }));
        }

        protected virtual void OnGoogleBound(TokenReceivedArgs e)
        {
            EventHandler<TokenReceivedArgs> handler = GoogleBound;
            if (handler != null) handler(this, e);
        }
    }
}
