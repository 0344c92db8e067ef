/*
 * Turns login and account binding into events for the rest of the app. Login either reuses a kept
 * registration or waits for one guest token reply. A successful login by either path, and each
 * successful social bind, goes through OnLoggedIn, which marks the auth service as logged in and
 * raises GameUserLoggedIn, so subscribers can see that event more than once. Unbinding raises
 * GameUserLogout, and bind failures and the Facebook cancel are passed on as their own events.
 * Received profiles drive the nickname loop: an empty nickname opens the name dialog, the entered
 * name is posted, and a name change reloads the profile, which is checked again.
 */
using System;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Start;
using Assets.Scripts.UI;
using UnityEngine;

namespace Assets.Scripts.Scenes.Lobby
{
    /// <summary>
    /// The player's login: a guest token from the web service, kept by IAuthService so the same player comes back,
    /// and Facebook or Google accounts bound through FbBinder and GoogleBinder. A player whose profile has no
    /// nickname is asked for one.
    /// </summary>
    public class ProfileManager
    {
        private readonly IAuthenticationProvider _authenticationProvider;
        private readonly IAuthService _authService;
        private readonly FbBinder _fbBinder;
        private readonly GoogleBinder _googleBinder;
        private readonly IAsyncUserInfoProvider _userInfoProvider;
        private readonly ConnectionLostHandler _connectionLostHandler;
        private readonly DialogManager _dialogManager;
        private EnterNameDialogView _enterNameDialog;

        public event EventHandler LoginStarted;
        public event EventHandler<GameUserIsReadyArgs> GameUserLoggedIn;
        public event EventHandler<GameUserIsReadyArgs> GameUserLogout;
        public event EventHandler LoginWithFacebookCanceled;
        public event EventHandler LoginWithFacebookFailed;
        public event EventHandler LoginWithGoogleFailed;

        public ProfileManager(
            IAuthenticationProvider authenticationProvider,
            IAuthService authService,
            FbBinder fbBinder,
            GoogleBinder googleBinder,
            IAsyncUserInfoProvider userInfoProvider,
            ConnectionLostHandler connectionLostHandler,
            DialogManager dialogManager)
        {
            _authenticationProvider = authenticationProvider;
            _authService = authService;
            _fbBinder = fbBinder;
            _googleBinder = googleBinder;
            _userInfoProvider = userInfoProvider;
            _connectionLostHandler = connectionLostHandler;
            _dialogManager = dialogManager;

            // Facebook reports a cancel apart from a failure, while both binders share
            // OnSocialBound and OnSocialUnbound, so a bind of either account raises the same
            // GameUserLoggedIn.
            _fbBinder.Bound += OnSocialBound;
            _fbBinder.BindFailed += OnFacebookBindFailed;
            _fbBinder.BindCanceled += OnFacebookBindCanceled;
            _fbBinder.Unbound += OnSocialUnbound;
            _googleBinder.Bound += OnSocialBound;
            _googleBinder.BindFailed += OnGoogleBindFailed;
            _googleBinder.Unbound += OnSocialUnbound;
            _userInfoProvider.Received += OnUserInfoReceived;
            _userInfoProvider.UserNameChanged += OnUserNameChanged;
        }

        /// <summary>
        /// A kept token logs the same player in at once; otherwise a new guest token is asked for. Without a token
        /// the game cannot go on, so a failed request reports the connection lost.
        /// </summary>
        public void Login()
        {
            LoginStarted?.Invoke(this, EventArgs.Empty);
            if (_authService.IsRegistered)
            {
                OnLoggedIn();
                return;
            }

            // Subscribed just before the request; OnTokenReceived removes it on the first reply it
            // sees.
            _authenticationProvider.TokenReceived += OnTokenReceived;
            _authenticationProvider.GetToken();
        }

        public void LoginWithFacebook()
        {
            _fbBinder.Bind();
        }

        public void FbLogout()
        {
            _fbBinder.Unbind();
        }

        public void LoginWithGoogle()
        {
            _googleBinder.Bind();
        }

        public void GoogleLogout()
        {
            _googleBinder.Unbind();
        }

        private void OnTokenReceived(object sender, TokenReceivedArgs e)
        {
            // Removed before any check, so the handler is gone whether the reply is good or bad,
            // and a later Login does not add a second copy.
            _authenticationProvider.TokenReceived -= OnTokenReceived;
            // An error flag and a null or empty token both count as failure, and GameUserLoggedIn
            // is then not raised.
            if (e.IsError || string.IsNullOrEmpty(e.Token))
            {
                Debug.Log("ProfileManager: guest login failed");
                _connectionLostHandler.NotifyConnectionLost();
                return;
            }

            // Stored before OnLoggedIn, which reads the token back from the auth service for the
            // event args.
            _authService.Token = e.Token;
            OnLoggedIn();
        }

        private void OnLoggedIn()
        {
            // Reached from a kept registration, a new guest token or a social bind, so this can
            // run several times in one session.
            _authService.IsLoggedIn = true;
            Debug.LogFormat("ProfileManager: logged in, guest = {0}", _authService.IsGuest);
            GameUserLoggedIn?.Invoke(this, new GameUserIsReadyArgs(_authService.Token, _authService.IsGuest));
        }

        /// <summary>
        /// The bound account may be another player, so its profile is loaded afresh.
        /// </summary>
        private void OnSocialBound(object sender, EventArgs e)
        {
            OnLoggedIn();
            _userInfoProvider.GetUserProfile(true);
        }

        private void OnSocialUnbound(object sender, EventArgs e)
        {
            // Token and IsGuest are read from the auth service at the moment the unbind is
            // reported.
            GameUserLogout?.Invoke(this, new GameUserIsReadyArgs(_authService.Token, _authService.IsGuest));
        }

        private void OnFacebookBindFailed(object sender, EventArgs e)
        {
            LoginWithFacebookFailed?.Invoke(this, EventArgs.Empty);
        }

        private void OnFacebookBindCanceled(object sender, EventArgs e)
        {
            LoginWithFacebookCanceled?.Invoke(this, EventArgs.Empty);
        }

        private void OnGoogleBindFailed(object sender, EventArgs e)
        {
            LoginWithGoogleFailed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The name dialog is taken from DialogManager on first use, as its table is built in Awake.
        /// </summary>
        private void OnUserInfoReceived(object sender, UserInfoReceivedArgs e)
        {
            // Only a null or empty nickname goes on to the dialog.
            if (!string.IsNullOrEmpty(e.UserInfo.NickName))
            {
                return;
            }

            // The null check keeps NameEntered subscribed once, however many profiles arrive.
            if (_enterNameDialog == null)
            {
                _enterNameDialog = _dialogManager.Get<EnterNameDialogView>(Dialog.EnterName);
                _enterNameDialog.NameEntered += OnNameEntered;
            }

            // A profile that arrives while the dialog is already open does not show it again.
            if (!_enterNameDialog.IsShown)
            {
                _enterNameDialog.Show();
            }
        }

        private void OnNameEntered(string name)
        {
            _userInfoProvider.PostUserName(name);
        }

        private void OnUserNameChanged()
        {
            // The reloaded profile comes back through Received to OnUserInfoReceived, which checks
            // the nickname again.
            _userInfoProvider.GetUserProfile();
        }
    }
}
