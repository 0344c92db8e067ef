/*
 * Connects game events to push notifications. It counts wins from synced game states, and when the
 * lobby opens after at least one win it asks for notification permission unless the controller
 * reports that it has already prompted. After a prompt answer or a login, it sends the OneSignal
 * user id to the server if that id differs from the one saved in PlayerPrefs, and saves the id
 * only when the server accepts it. Level-ups and out-of-money threshold changes become OneSignal
 * tags. All event wiring is done in the constructor.
 */
using System;
using Assets.Scripts.Analytics;
using Assets.Scripts.Domain.Dto;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.Scenes.Lobby;
using Assets.Scripts.Scenes.MainGame;
using UnityEngine;

namespace Assets.Scripts.Services.PushNotifications
{
    public class PushNotificationsService : IPushNotificationsService
    {
        /// <summary>
        /// Tag keys: level receives the new level as a string, and out_of_money is set to "true" or
        /// deleted.
        /// </summary>
        private static readonly string LevelTag = "level";
        private static readonly string OutOfMoneyTag = "out_of_money";
        
        private readonly PushNotificationsController _pushNotificationsController;
        private readonly IPushNotificationsDataProvider _dataProvider;
        private readonly IAuthService _authService;
        private readonly ILevelUpService _levelUpService;
        private readonly IMoneyService _moneyService;
        private readonly IGameStateSyncProvider _gameStateProvider;
        private readonly IGameController _gameController;
        private readonly ProfileManager _profileManager;
        /// <summary>
        /// Null until the first sync; it lets the handler react only when the game state changes.
        /// </summary>
        private ClientGameState? _lastGameState;
        /// <summary>
        /// Counts wins in memory only, so the count starts at 0 again with each new service
        /// instance.
        /// </summary>
        private int _gamesWon = 0;

        public PushNotificationsService(PushNotificationsController pushNotificationsController, IPushNotificationsDataProvider dataProvider, IAuthService authService, 
            IGameStateSyncProvider gameStateProvider, IGameController gameController, ProfileManager profileManager,
            ILevelUpService levelUpService, IMoneyService moneyService)
        {
            _pushNotificationsController = pushNotificationsController;
            _pushNotificationsController.PromptForPushNotificationsResultReceived += OnPromptForPushNotificationsResultReceived;
            _dataProvider = dataProvider;
            _authService = authService;
            _gameStateProvider = gameStateProvider;
            _gameStateProvider.GameStateSync += OnGameStateReceived;
            _gameController = gameController;
            _gameController.LobbyActivated += OnLobbyActivated;
            _profileManager = profileManager;
            _profileManager.GameUserLoggedIn += OnGameUserLoggedIn;
            _levelUpService = levelUpService;
            _levelUpService.NewLevelReached += OnNewLevelReached;
            _moneyService = moneyService;
            _moneyService.OutOfMoneyThresholdReached += OnOutOfMoneyThresholdReached;
            _moneyService.OutOfMoneyThresholdCleared += OnOutOfMoneyThresholdCleared;
        }

        private void OnLobbyActivated(object sender, EventArgs e)
        {
            // Example: lose the first game and return to the lobby, and _gamesWon is still 0, so
            // there is no prompt. Win the next game and it becomes 1, so the next lobby activation
            // prompts.
            if (_gamesWon > 0)
            {
                PromptForPushNotifications();
            }
        }

        private void OnGameStateReceived(object sender, GameStateReceivedArgs e)
        {
            // Repeated syncs of the same state are ignored, so a GameResult state that is synced
            // several times counts a win only once.
            if (_lastGameState == e.GameState.CurrentState)
                return;

            if (e.GameState.CurrentState == ClientGameState.GameResult)
            {
                CheckGameResult(e.State);
            }

            _lastGameState = e.GameState.CurrentState;
        }

        private void CheckGameResult(GameStateSyncDto state)
        {
            var money = state.GameResult.GetPlayerPrizeMoney(_authService.Token);
            // A game counts as won only if the player's total soft prize is above the soft bet.
            // With a bet of 100, a prize of 150 counts and a prize of exactly 100 does not.
            if (money.TotalSoft > state.BetSoft)
            {
                _gamesWon++;
            }
        }

        public void PromptForPushNotifications()
        {
            // Relies on the controller's cached HasPrompted, so the prompt is not requested again
            // once the SDK records that it has been shown.
            if (_pushNotificationsController.HasPrompted)
                return;

            _pushNotificationsController.PromptForPushNotifications();
        }

        private void OnPromptForPushNotificationsResultReceived(object sender, PromptForPushNotificationsResultArgs e)
        {
            // Refreshes first because the prompt may have produced or changed the user id that
            // UpdateOneSignalId reads.
            _pushNotificationsController.RefreshPushNotificationsStatus();
            UpdateOneSignalId();
        }

        private void OnGameUserLoggedIn(object sender, GameUserIsReadyArgs e)
        {
            UpdateOneSignalId();
        }

        private void UpdateOneSignalId()
        {
            // Skips when there is no id yet, or when the id equals the one last accepted by the
            // server (saved under OneSignalUserId), so repeated logins do not post the same id
            // again.
            if (!string.IsNullOrEmpty(_pushNotificationsController.UserId) &&
                _pushNotificationsController.UserId != PlayerPrefs.GetString("OneSignalUserId"))
            {
                // Subscribes only for this request; the handler removes itself when the first
                // result arrives.
                _dataProvider.SetOneSignalIdResultReceived += OnSetOneSignalIdResultReceived;
                _dataProvider.SetOneSignalId(_pushNotificationsController.UserId);
            }
        }

        private void OnSetOneSignalIdResultReceived(object sender, SetOneSignalIdResultReceivedArgs e)
        {
            _dataProvider.SetOneSignalIdResultReceived -= OnSetOneSignalIdResultReceived;

            if (string.IsNullOrEmpty(e.Error))
            {
                // Saves the controller's UserId as it stands when the result arrives.
                PlayerPrefs.SetString("OneSignalUserId", _pushNotificationsController.UserId);
            }
            else
            {
                // Nothing is saved on failure, so the next login or prompt answer tries the upload
                // again.
                Debug.LogWarning($"PushNotificationsService.SetOneSignalId: {e.Error}");
            }
        }

        private void OnOutOfMoneyThresholdReached(object sender, EventArgs e)
        {
            _pushNotificationsController.SendTag(OutOfMoneyTag, "true");
        }
        
        private void OnOutOfMoneyThresholdCleared(object sender, EventArgs e)
        {
            _pushNotificationsController.DeleteTag(OutOfMoneyTag);
        }

        private void OnNewLevelReached(object sender, NewLevelReachedArgs e)
        {
            _pushNotificationsController.SendTag(LevelTag, e.NewLevel.ToString());
        }
    }
}
