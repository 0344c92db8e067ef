/*
 * Dialog offering guests to bind their account. Init sets Google caption and message texts, hides
 * the Facebook button and wires only the Google button. Show does nothing unless the user is a
 * guest. The Google click immediately starts a LobbyRestRequest long operation and begins Google
 * login. Then any of the failed, logged-in or logged-out events ends that operation and closes the
 * dialog.
 */
using System;
using Assets.Scripts.Network;
using Assets.Scripts.UI;
using Assets.Scripts.Scenes.LongOperation;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Scenes.Lobby
{
    public class ConnectFacebookDialogView : MessageBoxBase
    {
        [SerializeField] Button _buttonBindFacebook = null;
        [SerializeField] Button _buttonBindGoogle = null;
        IAuthService _authService;
        ProfileManager _profileManager;
        ILongOperationService _longOperationService;

        [Zenject.Inject]
        public void Init(IAuthService authService, ProfileManager profileManager, ILongOperationService longOperationService)
        {
            _authService = authService;
            _longOperationService = longOperationService;
            _profileManager = profileManager;
            CaptionText = I2.Loc.ScriptLocalization.google_dialog_title;
            MessageText = I2.Loc.ScriptLocalization.google_dialog_explanation;
            _profileManager.LoginWithGoogleFailed += OnLoginStatusChanged;
            _profileManager.GameUserLoggedIn += OnLoginStatusChanged;
            _profileManager.GameUserLogout += OnLoginStatusChanged;
            _buttonBindFacebook.gameObject.SetActive(false);
            _buttonBindGoogle.onClick.AddListener(ConnectGoogle);
        }

        /// <summary>
        /// Non-guest users never see the dialog; the call returns without showing.
        /// </summary>
        public override void Show()
        {
            if (_authService.IsGuest == false)
                return;

            base.Show();
        }

        /// <summary>
        /// One handler serves failure, login and logout alike, so each outcome ends the long
        /// operation and closes.
        /// </summary>
        void OnLoginStatusChanged(object sender, EventArgs e)
        {
            _longOperationService.FinishLongOperation(LongOperationType.LobbyRestRequest);
            Close();
        }

        /// <summary>
        /// Base cleanup runs first, then the three profile subscriptions from Init are removed.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            _profileManager.LoginWithGoogleFailed -= OnLoginStatusChanged;
            _profileManager.GameUserLoggedIn -= OnLoginStatusChanged;
            _profileManager.GameUserLogout -= OnLoginStatusChanged;
        }

        void ConnectFacebook()
        {
            _longOperationService.StartLongOperationImmediately(LongOperationType.LobbyRestRequest);
            _profileManager.LoginWithFacebook();
        }

        void ConnectGoogle()
        {
            // Started immediately so the long-operation state is in place before login begins.
            _longOperationService.StartLongOperationImmediately(LongOperationType.LobbyRestRequest);
            _profileManager.LoginWithGoogle();
        }
    }
}
