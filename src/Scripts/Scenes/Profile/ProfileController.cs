/*
 * Opens the profile dialog when the button is pressed, after fetching user info, statistics and
 * the latest achievements in parallel. ShowHandler starts a long-operation indicator, disables the
 * button, gets the dialog, resets the three cached results and fires all three requests. Each
 * reply handler unsubscribes itself, stores its result and calls ShowDialog, which shows the
 * dialog once all three results are non-null. Closing the dialog re-enables the button, resets
 * achievement state and opens the Facebook connect dialog.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Achievements;
using Assets.Scripts.Domain;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.LongOperation;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Assets.Scripts.Localization;

namespace Assets.Scripts.Scenes.Profile
{
    public class ProfileController : MonoBehaviour
    {
        [SerializeField] private Button _getButton;
        private ILongOperationService _longOperationService;
        private IStatisticDataProvider _statisticDataProvider;
        private IUserAchievementsService _userAchievementsService;
        private IAsyncUserInfoProvider _userInfoProvider;
        private ILocalizationService _localizationService;
        private DialogManager _dialogManager;
        private ProfileDialogView _profileMessageBox;
        
        /// <summary>
        /// The three fields below are this opening's replies; null means a reply is still pending.
        /// </summary>
        private IEnumerable<UserAchievement> _achievements;
        private UserStatistic _statistic;
        private UserInfo _userInfo;

        [Inject]
        public void Init(ILongOperationService longOperationService,
            IStatisticDataProvider statisticDataProvider,
            IUserAchievementsService userAchievementsService,
            IAsyncUserInfoProvider userInfoProvider,
            ILocalizationService localizationService,
            DialogManager dialogManager)
        {
            _longOperationService = longOperationService;
            _userInfoProvider = userInfoProvider;
            _statisticDataProvider = statisticDataProvider;
            _userAchievementsService = userAchievementsService;
            _localizationService = localizationService;
            _dialogManager = dialogManager;
            _getButton.onClick.AddListener(ShowHandler);
        }

        private void OnDestroy()
        {
            // The button listener is added in Init and removed here; the provider subscriptions
            // are removed by their own handlers.
            _getButton.onClick.RemoveListener(ShowHandler);
        }

        private void OnAchievementClicked(string achievementId)
        {
            // This listener is removed after the first click, so only one achievement per opening
            // reaches ResetAchievementState; the dialog still clears that slot's badge.
            _profileMessageBox.onAchievementClick.RemoveListener(OnAchievementClicked);
            _userAchievementsService.ResetAchievementState(achievementId);
        }

        private void OnDialogClosed(object sender, EventArgs e)
        {
            // Unhooking before dropping the reference keeps the next ShowHandler from adding a
            // second Canceled handler to the same dialog.
            _profileMessageBox.Canceled -= OnDialogClosed;
            _profileMessageBox = null;
            
            _getButton.interactable = true;
            _userAchievementsService.ResetAllAchievementsState();

            // Every close of the profile dialog leads on to the connect dialog.
            _dialogManager.Get(Dialog.ConnectFacebook).Show();
        }

        private void ShowHandler()
        {
            // Matched by FinishLongOperation in ShowDialog once all three replies are in.
            _longOperationService.StartLongOperation(LongOperationType.LobbyRestRequest);
            // The button is disabled so a second press cannot fire another set of requests while
            // these are pending.
            _getButton.interactable = false;
            _profileMessageBox = _dialogManager.Get<ProfileDialogView>(Dialog.Profile);
            _profileMessageBox.Canceled += OnDialogClosed;
            _profileMessageBox.onAchievementClick.AddListener(OnAchievementClicked);

            // Nulling all three makes ShowDialog wait for this round's replies rather than reuse
            // data from the previous opening.
            _userInfo = null;
            _achievements = null;
            _statistic = null;
            
            _userInfoProvider.Received += OnUserInfoReceived;
            _userInfoProvider.GetUserProfile(false);
            _statisticDataProvider.StatisticReceived += OnStatisticReceived;
            // Statistics are requested for the user's current dictionary.
            _statisticDataProvider.GetStatistic(_localizationService.GetUserDictionary());
            _userAchievementsService.LatestAchievementsReceived += OnLatestAchievementsReceived;
            _userAchievementsService.GetLatestAchievements();
        }

        private void OnUserInfoReceived(object sender, UserInfoReceivedArgs e)
        {
            _userInfoProvider.Received -= OnUserInfoReceived;
            _userInfo = e.UserInfo;
            ShowDialog();
        }

        private void OnStatisticReceived(object sender, StatisticDataReceivedArgs e)
        {
            _statisticDataProvider.StatisticReceived -= OnStatisticReceived;
            _statistic = e.Statistic;
            ShowDialog();
        }

        private void OnLatestAchievementsReceived(object sender, UserAchievementsReceivedEventArgs e)
        {
            _userAchievementsService.LatestAchievementsReceived -= OnLatestAchievementsReceived;
            _achievements = e.Achievements;
            ShowDialog();
        }

        private void ShowDialog()
        {
            // Each of the three handlers calls this method; only the last reply, whichever it is,
            // gets past this check.
            if (_statistic == null || _achievements == null || _userInfo == null) return;
            _longOperationService.FinishLongOperation(LongOperationType.LobbyRestRequest);
            _profileMessageBox.Show(_userInfo, _statistic, _achievements);
        }
    }
}
