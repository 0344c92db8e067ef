/*
 * Manages the lobby buttons that link or unlink Facebook and Google accounts, and the text that
 * describes the link state. Each button starts the LobbyRestRequest long operation and asks
 * ProfileManager to log in or out. Each subscribed ProfileManager event ends that operation and
 * recomputes the description and all four buttons from IAuthService. Init sets only the starting
 * visibility, and OnDestroy removes the ProfileManager subscriptions.
 */
using System;
using Assets.Scripts.Network;
using Assets.Scripts.Scenes.LongOperation;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Scenes.Lobby
{
    public class SocialBindingButtonsController : MonoBehaviour
    {
        [SerializeField]
        private Button _buttonBindFacebook;
        [SerializeField]
        private Button _buttonUnbindFacebook;
        [SerializeField]
        private Button _buttonBindGoogle;
        [SerializeField]
        private Button _buttonUnbindGoogle;
        [SerializeField]
        private TextMeshProUGUI _descriptionText;


        private IAuthService _authService;
        private ProfileManager _profileManager;
        private ILongOperationService _longOperationService;

        [Inject]
        public void Init(IAuthService authService, ProfileManager profileManager, ILongOperationService longOperationService)
        {   
            _authService = authService;
            _longOperationService = longOperationService;
            _profileManager = profileManager;

            // Failure and cancel events are routed here too, so the long operation started by a
            // button ends even when no login completes.
            _profileManager.LoginWithFacebookFailed += OnLoginStatusChanged;
            _profileManager.LoginWithFacebookCanceled += OnLoginStatusChanged;
            _profileManager.GameUserLoggedIn += OnLoginStatusChanged;
            _profileManager.GameUserLogout += OnLoginStatusChanged;

            //Facebook
            _buttonBindFacebook.gameObject.SetActive(!_authService.IsFacebookBound);
            _buttonBindFacebook.onClick.AddListener(ConnectFacebook);
            _buttonUnbindFacebook.gameObject.SetActive(_authService.IsFacebookBound);
            _buttonUnbindFacebook.onClick.AddListener(DisconnectFacebook);

            //Google
            _profileManager.LoginWithGoogleFailed += OnLoginStatusChanged;
            // The initial visibility checks only the Google binding; OnLoginStatusChanged also
            // hides this button when Facebook is bound.
            _buttonBindGoogle.gameObject.SetActive(!_authService.IsGoogleBound);
            _buttonBindGoogle.onClick.AddListener(ConnectGoogle);
            _buttonUnbindGoogle.gameObject.SetActive(_authService.IsGoogleBound);
            _buttonUnbindGoogle.onClick.AddListener(DisconnectGoogle);
        }

        private void OnLoginStatusChanged(object sender, EventArgs e)
        {
            // Ends the long operation begun by the connect and disconnect handlers; this also runs
            // for events those buttons did not cause.
            _longOperationService.FinishLongOperation(LongOperationType.LobbyRestRequest);

            // Facebook is checked first, so with both accounts bound the text names Facebook.
            if (_authService.IsFacebookBound)
            {
                _descriptionText.text = string.Format(I2.Loc.ScriptLocalization.lobby_dialog_facebook_explanation_linked, "Facebook");
            }
            else if (_authService.IsGoogleBound)
            {
                _descriptionText.text = string.Format(I2.Loc.ScriptLocalization.lobby_dialog_facebook_explanation_linked, "Google");
            }
            else
            {
                _descriptionText.text = I2.Loc.ScriptLocalization.lobby_dialog_facebook_explanation;
            }

            // Bind buttons appear only when neither account is bound. With Google bound, both bind
            // buttons and the Facebook unbind button are hidden, and only Google unbind stays.
            _buttonBindFacebook.gameObject.SetActive(!_authService.IsFacebookBound && !_authService.IsGoogleBound);
            _buttonUnbindFacebook.gameObject.SetActive(_authService.IsFacebookBound);
            _buttonBindGoogle.gameObject.SetActive(!_authService.IsFacebookBound && !_authService.IsGoogleBound);
            _buttonUnbindGoogle.gameObject.SetActive(_authService.IsGoogleBound);
        }

        private void OnDestroy()
        {
            Unsubscribe();
        }

        private void Unsubscribe()
        {
            // This is null when injection never ran.
            if (_profileManager != null)
            {
                _profileManager.LoginWithFacebookFailed -= OnLoginStatusChanged;
                _profileManager.LoginWithFacebookCanceled -= OnLoginStatusChanged;
                _profileManager.GameUserLoggedIn -= OnLoginStatusChanged;
                _profileManager.GameUserLogout -= OnLoginStatusChanged;
                _profileManager.LoginWithGoogleFailed -= OnLoginStatusChanged;
            }
        }

        private void ConnectFacebook()
        {
            // The long operation begins before the login request is sent and is finished only in
            // OnLoginStatusChanged.
            _longOperationService.StartLongOperationImmediately(LongOperationType.LobbyRestRequest);
            _profileManager.LoginWithFacebook();
        }

        private void DisconnectFacebook()
        {
            _longOperationService.StartLongOperationImmediately(LongOperationType.LobbyRestRequest);
            _profileManager.FbLogout();
        }

        private void ConnectGoogle()
        {
            _longOperationService.StartLongOperationImmediately(LongOperationType.LobbyRestRequest);
            _profileManager.LoginWithGoogle();
        }

        private void DisconnectGoogle()
        {
            _longOperationService.StartLongOperationImmediately(LongOperationType.LobbyRestRequest);
            _profileManager.GoogleLogout();
        }
    }
}
