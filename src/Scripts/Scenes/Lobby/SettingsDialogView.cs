/*
 * Settings dialog in the lobby. Init wires its buttons to their actions and subscribes to login
 * and user-info events, and OnDestroy removes the same handlers. Show writes the app version
 * before opening, and the player id label is filled whenever user info arrives. Any login or
 * logout closes the dialog. The buttons open the privacy page, a bug-report link, the store page
 * after rate-app confirmation, the localization dialog or the full tutorial, or copy the id.
 */
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Lobby;
using Assets.Scripts.Scenes.Maintenance;
using Assets.Scripts.Tutorial.Controller;
using Assets.Scripts.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Scenes.Lobby
{
    public class SettingsDialogView : MessageBoxBase
    {
        [SerializeField]
        private TextMeshProUGUI _versionText;
        [SerializeField]
        private TextMeshProUGUI _idText;
        [SerializeField]
        private Button _copyIdButton;
        [SerializeField]
        private Button _privacyPolicyButton;
        [SerializeField]
        private Button _bugReportButton;
        [SerializeField]
        private Button _helpButton;
        [SerializeField]
        private Button _rateAppButton;
        [SerializeField]
        private Button _localeButton;

        private IAsyncUserInfoProvider _userInfoProvider;
        private TutorialController _tutorialController;
        private ProfileManager _profileManager;
        private DialogManager _dialogManager;

        private const string PRIVACY_POLICY_URL = "http://privacy.example/privacy-policy";

        [Inject]
        private void Init( IAsyncUserInfoProvider userInfoProvider, TutorialController tutorialController, ProfileManager profileManager, DialogManager dialogManager )
        {
            _profileManager = profileManager;
            _userInfoProvider = userInfoProvider;
            _tutorialController = tutorialController;
            _dialogManager = dialogManager;

            _profileManager.GameUserLoggedIn += OnLoginStatusChanged;
            _profileManager.GameUserLogout += OnLoginStatusChanged;
            _userInfoProvider.Received += UserInfoReceived;

            _copyIdButton.onClick.AddListener(CopyIdToClipboard);
            _privacyPolicyButton.onClick.AddListener(ShowPrivacyPolicy);
            _bugReportButton.onClick.AddListener(ShowBugReport);
            // This is bound straight to the tutorial controller. The same method group is passed
            // to RemoveListener in OnDestroy, and it matches because delegates to the same target
            // and method compare equal.
            _helpButton.onClick.AddListener(_tutorialController.ShowFullTutorialDialog);
            _localeButton.onClick.AddListener(LocaleHandler);
            _rateAppButton.onClick.AddListener(ShowRateApp);
            // The rate-app button is forced visible, whatever its state in the scene.
            _rateAppButton.gameObject.SetActive(true);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _profileManager.GameUserLoggedIn -= OnLoginStatusChanged;
            _profileManager.GameUserLogout -= OnLoginStatusChanged;

            _userInfoProvider.Received -= UserInfoReceived;

            _copyIdButton.onClick.RemoveListener(CopyIdToClipboard);
            _privacyPolicyButton.onClick.RemoveListener(ShowPrivacyPolicy);
            _bugReportButton.onClick.RemoveListener(ShowBugReport);
            _helpButton.onClick.RemoveListener(_tutorialController.ShowFullTutorialDialog);
            _localeButton.onClick.RemoveListener(LocaleHandler);
            _rateAppButton.onClick.RemoveListener(ShowRateApp);
        }

        private void LocaleHandler()
        {
            _dialogManager.Get(Dialog.Localization).Show();
        }

        private void ShowRateApp()
        {
            var rateAppDialog = _dialogManager.Get(Dialog.RateApp);
            // Removed first, so reopening the dialog keeps one handler.
            rateAppDialog.Confirmed -= RateAppConfirmed;
            rateAppDialog.Confirmed += RateAppConfirmed;
            rateAppDialog.Show();
        }

        private void RateAppConfirmed(object sender, System.EventArgs e)
        {
            // Confirmation sends the player to the store address given by
            // ShouldBeUpdatedDialog.StoreUrl.
            Application.OpenURL(ShouldBeUpdatedDialog.StoreUrl);
        }

        private void CopyIdToClipboard()
        {
            // This copies whatever the label shows, so before any user info arrives it copies the
            // label's initial text.
            UniClipboard.SetText(_idText.text);
        }

        private void ShowBugReport()
        {
            // The bug-report address comes from a localization term, so it can differ per
            // language.
            Application.OpenURL(I2.Loc.ScriptLocalization.maintenance_is_in_progress_dialog_action_link);
        }

        private void ShowPrivacyPolicy()
        {
            Application.OpenURL(PRIVACY_POLICY_URL);
        }

        private void OnLoginStatusChanged(object sender, GameUserIsReadyArgs e)
        {
            // Login and logout both close the dialog, so it does not stay open showing an id from
            // before the change.
            Close();
        }

        private void UserInfoReceived(object sender, UserInfoReceivedArgs e)
        {
            _idText.text = e.UserInfo.PlayerId;
        }

        public override void Show()
        {
            // The version is read on each Show, so the label matches the running build.
            _versionText.text = Application.version;
            base.Show();
        }
    }
}
