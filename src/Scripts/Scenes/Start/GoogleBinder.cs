/*
 * Links the game account to the Google sign-in in two steps. It first makes sure Google Play Games
 * is signed in, then sends that token and the current game token to the server through the
 * authentication provider. A good reply swaps in the server's new game token, marks the account as
 * Google-bound and forces the next profile request to refresh. Unbind stays on the client: it
 * clears the flag, forces the refresh, signs Google out if needed and raises Unbound at once.
 */
using System;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;

namespace Assets.Scripts.Scenes.Start
{
    /// <summary>
    /// Links the game account to a Google sign-in, as FbBinder does for Facebook. Bound or BindFailed ends each Bind
    /// call.
    /// </summary>
    public class GoogleBinder
    {
        public event EventHandler Bound;

        public event EventHandler BindFailed;

        public event EventHandler Unbound;

        private readonly GoogleService _googleService;
        private readonly IAuthenticationProvider _authenticationProvider;
        private readonly IAuthService _authService;
        private readonly IAsyncUserInfoProvider _userInfoProvider;

        public GoogleBinder(
            GoogleService googleService,
            IAuthenticationProvider authenticationProvider,
            IAuthService authService,
            IAsyncUserInfoProvider userInfoProvider)
        {
            _googleService = googleService;
            _authenticationProvider = authenticationProvider;
            _authService = authService;
            _userInfoProvider = userInfoProvider;
        }

        public void Bind()
        {
            UnityEngine.Debug.Log("GoogleBinder: start binding...");
            // An existing Google session skips the sign-in prompt and goes straight to the server
            // request.
            if (_googleService.IsLoggedIn)
            {
                DoBind();
                return;
            }

            // Any result other than Success ends the call with BindFailed, and no server request
            // is made.
            _googleService.StartLogin(result =>
            {
                if (result == GoogleLoginResult.Success)
                {
                    DoBind();
                }
                else
                {
                    OnBindFailed();
                }
            });
        }

        private void DoBind()
        {
            // Subscribing before the request means a reply raised during BindGoogle still reaches
            // OnGoogleBound.
            _authenticationProvider.GoogleBound += OnGoogleBound;
            _authenticationProvider.BindGoogle(_googleService.Token, _authService.Token);
        }

        private void OnGoogleBound(object sender, TokenReceivedArgs args)
        {
            // Unsubscribes on the first reply, so a finished bind leaves no handler behind for the
            // next one.
            _authenticationProvider.GoogleBound -= OnGoogleBound;
            // A failed or empty server token also signs Google out, so the next attempt starts with a fresh sign-in.
            if (args.IsError || string.IsNullOrEmpty(args.Token))
            {
                _googleService.StartLogout();
                OnBindFailed();
                return;
            }

            // The server's token replaces the game session token from here on.
            _authService.Token = args.Token;
            _authService.IsGoogleBound = true;
            // The account may have changed, so the next profile request asks for fresh data.
            _userInfoProvider.LastUpdated = DateTime.MinValue;
            OnBound();
        }

        public void Unbind()
        {
            UnityEngine.Debug.Log("GoogleBinder: start unbinding...");
            // Only local state changes here: the bound flag is cleared and LastUpdated is reset,
            // as after a bind, and no server request is made.
            _authService.IsGoogleBound = false;
            _userInfoProvider.LastUpdated = DateTime.MinValue;
            if (_googleService.IsLoggedIn)
            {
                _googleService.StartLogout();
            }
            OnUnbound();
        }

        protected virtual void OnBound()
        {
            Bound?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnBindFailed()
        {
            BindFailed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnUnbound()
        {
            Unbound?.Invoke(this, EventArgs.Empty);
        }
    }
}
