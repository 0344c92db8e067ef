/*
 * Runs the repeat-game waiting screen as a Stateless state machine. A successful wait goes Init,
 * Waiting, MakeFond, StartingGame and back to Init; a cancelled wait goes through CancelingWait
 * back to Init. A repeat selection from the game controller starts the wait, fills the player
 * slots and asks the data provider to start the game. Provider events then track connected
 * players, the timer and the back button, and most handlers act only while the game controller
 * reports a replay. When searching stops, the prize fund animation runs, and the game starts once
 * both the animation and the game-starting event have arrived, in either order.
 */
using Assets.Scripts.BackButton;
using Assets.Scripts.Domain;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.Scenes.MainGame;
using Assets.Scripts.Scenes.Results;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.Utils;
using Stateless;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Debug = UnityEngine.Debug;

namespace Assets.Scripts.Scenes.SearchOpponents
{
    public class ReplayController : MonoBehaviour, IBackButtonHandler
    {
        private enum ReplayScreenStates
        {
            Init,
            Waiting,
            StartingGame,
            MakeFond,
            CancelingWait,
        }

        private enum ReplayScreenTrigger
        {
            StartWait,
            WaitFinished,
            FondIsReady,
            WaitCanceled,
            GameStarted,
        }

        [SerializeField]
        private ShowHideAnimationHelper BackButtonHelper;

        [SerializeField]
        private ShowHideAnimationHelper PrizePanelHelper;

        [SerializeField]
        private SimpleTimerController _timerController;

        [SerializeField]
        private PrizeCalculationShower _prizeCalculationShower;

        [SerializeField]
        private Button _backButton;

        [SerializeField]
        private ReplayPlayerView[] _players;

        private ISearchScreenDataProvider _searchScreenDataProvider;

        private IGameProcessController _gameProcessController;

        private IGameController _gameController;

        private IBackButtonService _backButtonService;

        private ScreenManager _screenManager;

        private DialogManager _dialogManager;

        /// <summary>
        /// Counts players whose slot reached Full during this wait. It is reset on entering Waiting
        /// and compared with MinPlayersCount to drive the timer and the back button.
        /// </summary>
        private int _connectedUsersCount = 0;

        /// <summary>
        /// These two flags form a join: whichever of StartMakeFond or OnGameStarting sets its flag
        /// second fires FondIsReady.
        /// </summary>
        private bool _fondIsReady = false;
        private bool _gameStarted = false;

        private bool _isBackButtonEnabled;

        /// <summary>
        /// Set by OnStartSearchPlayers and replaced by OnStopSearching. It stays null until then,
        /// and OnBackButtonPressed uses that null to cancel without asking the server.
        /// </summary>
        private GameDescription _receivedGameDescription;

        private StateMachine<ReplayScreenStates, ReplayScreenTrigger> _sm;

        public string BackButtonHandlerId
        {
            get { return "replay"; }
        }

        [Inject]
        private void Init(ISearchScreenDataProvider searchScreenDataProvider
                            , IBackButtonService backButtonService
                            , IGameProcessController gameProcessController
                            , IGameController gameController
                            , IPauseStateProvider pauseStateProvider
                            , ScreenManager screenManager
                            , DialogManager dialogManager)
        {
            _gameController = gameController;
            // Subscriptions are made at injection, so every handler receives provider events
            // whatever screen is shown, and each handler filters with IsReplay itself.
            _gameController.RepeatGameSelected += OnRepeatGameSelected;

            _gameProcessController = gameProcessController;
            _backButtonService = backButtonService;
            _searchScreenDataProvider = searchScreenDataProvider;
            _searchScreenDataProvider.StartSearchPlayers += OnStartSearchPlayers;
            _searchScreenDataProvider.GamePlayerConnected += OnGamePlayerConnected;
            _searchScreenDataProvider.GameStarting += OnGameStarting;
            _searchScreenDataProvider.LeaveRoomAck += OnAckLeaveRoom;
            _searchScreenDataProvider.PlayerLeftRoom += OnPlayerLeftRoom;
            _searchScreenDataProvider.StopSearchPlayers += OnStopSearching;
            _screenManager = screenManager;
            _dialogManager = dialogManager;
        }

        private void Awake()
        {
            _backButton.onClick.AddListener(OnBackButtonPressed);
            // _sm is null until this runs, so it must come before OnRepeatGameSelected fires
            // StartWait.
            ConfigureStateMachine();
        }

        private void OnRepeatGameSelected(object sender, RepeatGameArgs e)
        {
            // StartWait is permitted only from Init, and its Waiting entry resets the counters and
            // sends StartGame before the slots below are filled. Slots beyond e.Players get null
            // Data, which leaves their previous visuals in place because ReplayPlayerView redraws
            // only on non-null data.
            _sm.Fire(ReplayScreenTrigger.StartWait);
            for (int i = 0; i < _players.Length; i++)
            {
                if (i < e.Players.Length)
                {
                    _players[i].Data = e.Players[i];
                    _players[i].CurrentMode = ReplayPlayerView.ViewMode.Wait;
                }
                else
                {
                    _players[i].Data = null;
                }
            }
        }

        private void ConfigureStateMachine()
        {
            _sm = new StateMachine<ReplayScreenStates, ReplayScreenTrigger>(ReplayScreenStates.Init);
            // An unpermitted trigger is silently ignored instead of throwing, so an event in the
            // wrong state, such as WaitFinished while in Init, changes nothing.
            _sm.OnUnhandledTrigger((states, trigger) => { });
            _sm.OnTransitioned(transition => { Debug.LogFormat("TRANSITION FROM {0} TO {1} BY {2}", transition.Source, transition.Destination, transition.Trigger); });
            _sm.Configure(ReplayScreenStates.Init)
                .Permit(ReplayScreenTrigger.StartWait, ReplayScreenStates.Waiting);

            _sm.Configure(ReplayScreenStates.Waiting)
                .OnEntry(() =>
                {
                    // Resets per-wait state so that counts, flags and the game description from a
                    // previous wait do not carry into this one.
                    _connectedUsersCount = 0;
                    _gameStarted = false;
                    _fondIsReady = false;
                    _receivedGameDescription = null;

                    Show();
                    IsBackButtonEnabled = true;
                    PrizePanelHelper.Hide();
                    _backButtonService.Register(this);

                    Debug.Log("Ready to send play!");

                    // Requests the game using the last game id and last selected arena id held by
                    // the two controllers.
                    _searchScreenDataProvider.StartGame(_gameProcessController.LastGameId, _gameController.LastSelectedArenaId);
                })
                .Permit(ReplayScreenTrigger.WaitCanceled, ReplayScreenStates.CancelingWait)
                .Permit(ReplayScreenTrigger.WaitFinished, ReplayScreenStates.MakeFond);

            _sm.Configure(ReplayScreenStates.MakeFond)
                .OnEntry(() =>
                {
                    // Stops the wait timer and starts the fund animation; StartingGame can only be
                    // reached from here through FondIsReady.
                    _timerController.Stop();
                    StartCoroutine(StartMakeFond());
                })
                .Permit(ReplayScreenTrigger.FondIsReady, ReplayScreenStates.StartingGame);

            _sm.Configure(ReplayScreenStates.StartingGame)
                .OnEntry(() =>
                {
                    _dialogManager.Close(Dialog.LobbyReturningRejected);
                    _backButtonService.UnRegister(this);
                    // Starts the game with the arena id from LastSelectedArena.Info, then fires
                    // GameStarted to return to Init. Leaving StartingGame runs ClearPlayers and
                    // empties every slot.
                    _gameController.StartGame(_gameController.LastSelectedArena.Info.Id, _gameProcessController.LastGameId);
                    _sm.Fire(ReplayScreenTrigger.GameStarted);
                })
                .OnExit(() =>
                {
                    ClearPlayers();
                })
                .Permit(ReplayScreenTrigger.GameStarted, ReplayScreenStates.Init);

            _sm.Configure(ReplayScreenStates.CancelingWait)
                .OnEntry(() =>
                {
                    // Unregisters the back handler, clears the slots, shows the lobby and cancels
                    // the search, then fires WaitCanceled again, which is permitted from
                    // CancelingWait, to settle in Init.
                    _backButtonService.UnRegister(this);
                    ClearPlayers();
                    _screenManager.Show(GameScreen.Lobby);
                    _gameController.CancelSearchGame();
                    _sm.Fire(ReplayScreenTrigger.WaitCanceled);
                })
                .Permit(ReplayScreenTrigger.WaitCanceled, ReplayScreenStates.Init);
        }

        private void Show()
        {
            _screenManager.Show(GameScreen.Replay);
        }

        private void ClearPlayers()
        {
            foreach (ReplayPlayerView p in _players)
            {
                p.CurrentMode = ReplayPlayerView.ViewMode.Empty;
            }
        }

        private IEnumerator StartMakeFond()
        {
            // Waits half a second, then yields to ToFond with the total soft prize and the bet
            // displays of the slots currently in Full mode. For example, three slots with two in
            // Full pass two bet controllers.
            yield return new WaitForSeconds(0.5f);
            yield return _prizeCalculationShower.ToFond(new Money(_receivedGameDescription.PrizeTotalSoft, 0), _players.Where(p => p.CurrentMode == ReplayPlayerView.ViewMode.Full).Select(p => p.BetValue).ToList());
            _fondIsReady = true;
            // If GameStarting already arrived during the animation, fire now; otherwise
            // OnGameStarting fires when it comes.
            if (_gameStarted)
                _sm.Fire(ReplayScreenTrigger.FondIsReady);
        }

        private void OnStartSearchPlayers(object sender, GameStartingArgs args)
        {
            if (!_gameController.IsReplay)
                return;
            int playersCount = args.GameDescription.MaxPlayersCount;
            int slotsCount = _players.Length;
            // A description with more players than there are slots is logged and dropped, leaving
            // _receivedGameDescription unchanged.
            if (playersCount > slotsCount)
            {
                Debug.LogWarning("Invalid players count from server");
                return;
            }

            _receivedGameDescription = args.GameDescription;
            Debug.LogFormat("STARTING GAME RECEIVED: {0}", _receivedGameDescription);
        }

        private void OnGamePlayerConnected(object sender, PlayerConnectedArgs args)
        {
            if (!_gameController.IsReplay)
                return;
            // Connected players are matched by id against the slots filled in
            // OnRepeatGameSelected; an id not among them is logged and ignored.
            ReplayPlayerView playerView = _players.FirstOrDefault(p => p.Data != null && p.Data.PlayerId == args.PlayerInfo.PlayerId);
            if (playerView == null)
            {
                Debug.LogWarningFormat("Not found connected player , id = {0}", args.PlayerInfo.PlayerId);
                return;
            }

            // The count goes up only if this player is not already counted, so a repeated connect
            // event for the same id counts once.
            if (playerView.CurrentMode != ReplayPlayerView.ViewMode.Full)
                _connectedUsersCount++;

            // Replaces the slot's data with the server's info before switching to Full, and the
            // switch to Full starts the slot's delayed sound.
            playerView.Data = args.PlayerInfo;
            playerView.CurrentMode = ReplayPlayerView.ViewMode.Full;
            UpdateTimerAndBackButtonState();
        }

        private void OnGameStarting(object sender, EventArgs eventArgs)
        {
            if (!_gameController.IsReplay)
                return;
            _gameStarted = true;
            if (_fondIsReady)
                _sm.Fire(ReplayScreenTrigger.FondIsReady);
        }

        private void OnAckLeaveRoom(object sender, LeaveRoomAckArgs e)
        {
            if (!_gameController.IsReplay)
                return;
            _backButton.interactable = true;
            // Writes the field directly, so the back-button helper visibility and the log in
            // IsBackButtonEnabled are not updated here; the button itself was made interactable on
            // the line above.
            _isBackButtonEnabled = e.LeaveRoomAck.Allowed;
            HandleBackButton(_isBackButtonEnabled);
        }

        private void OnPlayerLeftRoom(object sender, PlayerLeftRoomArgs e)
        {
            if (!_gameController.IsReplay)
                return;
            Debug.LogFormat("Player left room received: {0}, disconnected={1}",
                            e.LeftPlayerInfo.PlayerId,
                            e.LeftPlayerInfo.Disconnected);
            // Entries with Disconnected set are only logged; only other leaves change the count
            // and the slot.
            if (e.LeftPlayerInfo.Disconnected)
            {
                return;
            }

            ReplayPlayerView playerView = _players.FirstOrDefault(p => p.Data != null && p.Data.PlayerId == e.LeftPlayerInfo.PlayerId);
            if (playerView == null)
            {
                Debug.LogWarningFormat("Not found player for leaving room, id = {0}", e.LeftPlayerInfo.PlayerId);
                return;
            }
            // The count is clamped at zero, so a leave arriving with a count of 0 keeps it at 0.
            // The slot then shows a chat bubble before it switches to Left.
            _connectedUsersCount--;
            if (_connectedUsersCount < 0)
                _connectedUsersCount = 0;
            playerView.LeaveRoom();
            UpdateTimerAndBackButtonState();
        }

        private void OnStopSearching(object sender, SearchFinishedArgs e)
        {
            Debug.LogFormat("Received search finished, game description = {0}", e.GameDescription);
            _receivedGameDescription = e.GameDescription;
            // This handler has no IsReplay check. Outside Waiting, the trigger is ignored by the
            // state machine, but the stored description is still replaced.
            _sm.Fire(ReplayScreenTrigger.WaitFinished);
        }

        private void UpdateTimerAndBackButtonState()
        {
            int playersConnected = _connectedUsersCount;
            // With MinPlayersCount 2, one connected player keeps back enabled and the timer
            // stopped. Reaching exactly 2 starts the timer for WaitOtherTimeoutSec and disables
            // back. A third connect neither restarts the timer nor re-enables back. This method
            // needs _receivedGameDescription to be set.
            if (playersConnected == _receivedGameDescription.MinPlayersCount)
                _timerController.StartTimer(_receivedGameDescription.WaitOtherTimeoutSec, 0);
            bool isBackButtonEnabled = playersConnected < _receivedGameDescription.MinPlayersCount;
            if (isBackButtonEnabled)
                _timerController.Stop();
            IsBackButtonEnabled = isBackButtonEnabled;
        }

        private void HandleBackButton(bool leavingAllowed)
        {
            // An allowed leave cancels the wait through the state machine; otherwise the rejection
            // dialog is shown.
            if (leavingAllowed)
                _sm.Fire(ReplayScreenTrigger.WaitCanceled);
            else
                _dialogManager.Show(Dialog.LobbyReturningRejected);
        }

        /// <summary>
        /// The setter keeps the field, the button's interactability and the back-button helper's
        /// visibility in step, and logs each change.
        /// </summary>
        private bool IsBackButtonEnabled
        {
            get { return _isBackButtonEnabled; }
            set
            {
                Debug.LogFormat("Search screen back button ENABLED state changed from {0} to {1}", _isBackButtonEnabled, value);
                _isBackButtonEnabled = value;
                _backButton.interactable = value;
                BackButtonHelper.IsShown = value;
            }
        }

        public void OnBackButtonPressed()
        {
            // A press while disabled, whether from the button or from the back-button service,
            // shows the rejection dialog instead of leaving.
            if (!IsBackButtonEnabled)
            {
                HandleBackButton(false);
                return;
            }

            Debug.LogFormat("Search back, RGD = null ? = {0}", _receivedGameDescription == null);
            // With no game description there is no room id to send, so the wait is cancelled
            // locally.
            if (_receivedGameDescription == null)
            {
                _sm.Fire(ReplayScreenTrigger.WaitCanceled);
                return;
            }

            // The button stays locked until OnAckLeaveRoom re-enables it and applies the server's
            // answer.
            _backButton.interactable = false;
            Debug.LogFormat("ask leave room, id = {0}, arena id = {1}", _receivedGameDescription.Id, _receivedGameDescription.ArenaId);
            _searchScreenDataProvider.LeaveRoom(_receivedGameDescription.Id, _receivedGameDescription.ArenaId);
        }
    }
}
