/*
 * Opens the achievements dialog and queues popups for newly earned achievements. A button click
 * starts a long operation, clears the cached user info and achievement list, and requests both in
 * parallel. Each response handler unsubscribes itself, stores its result and calls ShowDialog,
 * which waits until both have arrived before it ends the long operation and shows the dialog.
 * Separately, once the lobby has loaded for the first time, every lobby activation requests new
 * achievements and enqueues them in the popup queue. Clicks in the dialog and closing it reset
 * achievement state through the service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Domain;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.Scenes.Lobby;
using Assets.Scripts.Scenes.LongOperation;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Achievements
{
    public class UserAchievementsController : MonoBehaviour
    {
        /// <summary>
        /// Assigned in the inspector; Init subscribes to it during injection, so it must be set
        /// before that runs.
        /// </summary>
        [SerializeField]
        private Button _openButton;

        private ILongOperationService _longOperationService;
        private IGameController _gameController;
        private IAsyncUserInfoProvider _userInfoProvider;
        private IUserAchievementsService _userAchievementsService;
        private PopupQueueController _popupQueueController;
        private DialogManager _dialogManager;

        /// <summary>
        /// Set by OnUserInfoReceived and read by ShowDialog; null means the profile for the current
        /// open request has not arrived yet.
        /// </summary>
        private UserInfo _userInfo;
        /// <summary>
        /// Set by OnAchievementsProgressReceived; like _userInfo, it is reset to null on each open
        /// so ShowDialog never shows data from an earlier request.
        /// </summary>
        private IList<UserAchievement> _achievements;

        /// <summary>
        /// The dialog currently shown, kept so CanceledHandler can detach the listeners added in
        /// ShowDialog; null once it is cancelled.
        /// </summary>
        private AchievementsDialogView _achievementsDialog;

        /// <summary>
        /// Zenject calls this after construction; every subscription made here is removed again in
        /// OnDestroy.
        /// </summary>
        [Inject]
        private void Init(
            ILongOperationService longOperationService,
            IGameController gameController,
            IAsyncUserInfoProvider userInfoProvider,
            IUserAchievementsService userAchievementsService,
            PopupQueueController popupQueueController,
            DialogManager dialogManager)
        {
            _longOperationService = longOperationService;
            _gameController = gameController;
            _userInfoProvider = userInfoProvider;
            _userAchievementsService = userAchievementsService;
            _popupQueueController = popupQueueController;
            _dialogManager = dialogManager;

            _gameController.LoadingLobbyFirstTime += OnLoadingLobbyFirstTime;
            _openButton.onClick.AddListener(OpenAchievementsHandler);
        }

        private void OnDestroy()
        {
            _gameController.LoadingLobbyFirstTime -= OnLoadingLobbyFirstTime;
            _openButton.onClick.RemoveListener(OpenAchievementsHandler);
        }

        private void OnAchievementClicked(string achievementId)
        {
            _userAchievementsService.ResetAchievementState(achievementId);
        }

        private void OnAchievementsClosed()
        {
            _userAchievementsService.ResetAllAchievementsState();
        }

        /// <summary>
        /// Subscribes to LobbyActivated only after the first lobby load, so checks for new
        /// achievements start from lobby activations after that point.
        /// </summary>
        private void OnLoadingLobbyFirstTime(object sender, EventArgs e)
        {
            _gameController.LobbyActivated += OnLobbyActivated;
        }

        private void OnLobbyActivated(object sender, EventArgs e)
        {
            // Subscribes before the request so that a response raised during GetNewAchievements is
            // still handled.
            _userAchievementsService.NewAchievementsReceived += OnNewAchievementsReceived;
            _userAchievementsService.GetNewAchievements();
        }

        private void OnNewAchievementsReceived(object sender, UserAchievementsReceivedEventArgs e)
        {
            // Unsubscribes first so each request is handled once; the next lobby activation
            // subscribes again.
            _userAchievementsService.NewAchievementsReceived -= OnNewAchievementsReceived;

            Debug.Log("New achievements: " + string.Join(";", e.Achievements.Select(a => a.Id).ToArray()));

            // Achievements are enqueued in the order the event lists them.
            foreach (var achievement in e.Achievements)
                _popupQueueController.EnqueueAchievement(achievement);
        }

        private void ShowDialog()
        {
            // Both response handlers call this method. For example, if achievements arrive first,
            // _userInfo is still null and it returns; when the profile arrives, both are set and
            // the dialog opens.
            if (_userInfo == null || _achievements == null)
                // Will be call twice
                return;

            // Ends the long operation started in OpenAchievementsHandler, but only after both
            // responses are in.
            _longOperationService.FinishLongOperation(LongOperationType.LobbyRestRequest);
            _achievementsDialog = _dialogManager.Get<AchievementsDialogView>(Dialog.Achievements);
            // These three subscriptions are removed in CanceledHandler, which keeps listeners from
            // piling up when the dialog is fetched again on the next open.
            _achievementsDialog.onAchievementClick.AddListener(OnAchievementClicked);
            _achievementsDialog.OnCanceledEvent.AddListener(OnAchievementsClosed);
            _achievementsDialog.Canceled += CanceledHandler;
            _achievementsDialog.Show(_userInfo, _achievements);
        }

        private void CanceledHandler(object sender, EventArgs e)
        {
            // Detaches everything ShowDialog attached before dropping the reference.
            _achievementsDialog.Canceled -= CanceledHandler;
            _achievementsDialog.onAchievementClick.RemoveListener(OnAchievementClicked);
            _achievementsDialog.OnCanceledEvent.RemoveListener(OnAchievementsClosed);
            _achievementsDialog = null;
        }

        public void OpenAchievementsHandler()
        {
            // Matched by FinishLongOperation in ShowDialog once both responses have arrived.
            _longOperationService.StartLongOperation(LongOperationType.LobbyRestRequest);

            // Clearing both fields makes ShowDialog wait for fresh responses to this request.
            _userInfo = null;
            _achievements = null;

            // Each subscription is made before its request so a quick response is not missed; each
            // handler removes its own subscription.
            _userInfoProvider.Received += OnUserInfoReceived;
            _userInfoProvider.GetUserProfile(false);

            _userAchievementsService.AchievementsProgressReceived += OnAchievementsProgressReceived;
            _userAchievementsService.GetAchievementsProgress();
        }

        private void OnAchievementsProgressReceived(object sender, UserAchievementsReceivedEventArgs e)
        {
            _userAchievementsService.AchievementsProgressReceived -= OnAchievementsProgressReceived;

            // Copies the sequence into a list so the stored value does not depend on the event
            // args.
            _achievements = e.Achievements.ToList();
            ShowDialog();
        }

        private void OnUserInfoReceived(object sender, UserInfoReceivedArgs e)
        {
            _userInfoProvider.Received -= OnUserInfoReceived;

            _userInfo = e.UserInfo;
            ShowDialog();
        }
    }
}
