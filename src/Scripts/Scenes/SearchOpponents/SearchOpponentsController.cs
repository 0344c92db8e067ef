/*
 * Drives the opponent-search screen with a Stateless state machine. An arena selection or a
 * restore signal starts a search, and server events from the search data provider then fill player
 * slots, adjust the timer and back button, and finish the search, after which the prize display
 * runs and the game is started. Public arenas request a matchmaking game, while private ones
 * create or join a room by code and wait for a manual start. Once a game description exists,
 * leaving goes through a server acknowledgement. Most network handlers ignore events during
 * replays and in playoff arenas.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.BackButton;
using Assets.Scripts.Domain;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.Scenes.LongOperation;
using Assets.Scripts.Scenes.MainGame;
using Assets.Scripts.Scenes.Results;
using Assets.Scripts.Services;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Utils;
using I2.Loc;
using Stateless;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Scenes.SearchOpponents
{
    public class SearchOpponentsController : MonoBehaviour, IBackButtonHandler
    {
        [SerializeField] private SearchPlayerView       _currentUser;
        [SerializeField] private SearchPlayerView[]     _players;
        [SerializeField] private ShowHideAnimationHelper BackButtonHelper;
        [SerializeField] private ShowHideAnimationHelper PlayButtonHelper;
        [SerializeField] private ShowHideAnimationHelper PrizePanelHelper;
        [SerializeField] private SimpleTimerController  _timerController;
        [SerializeField] private SearchPrizeController  _prizeController;
        [SerializeField] private Button                 _backButton;
        [SerializeField] private TextMeshProUGUI        _privateRoomNumber;
        [SerializeField] private Button                 _privateRoomShareButton;
        [SerializeField] private Button                 _startPrivateGameButton;
        [SerializeField] private HintController         _hintController;

        public string BackButtonHandlerId => "search";

        /// <summary>
        /// These are the screen's states, and each state's entry action is set in
        /// ConfigureStateMachine. CancelingSearch and StartingGame fire their own exit trigger on
        /// entry, so both pass straight back to Init.
        /// </summary>
        private enum SearchScreenStates
        {
            Init,
            Searching,
            StartingGame,
            MakeFond,
            CancelingSearch,
            RestoringSearch
        }

        private enum SearchScreenTrigger
        {
            StartSearch,
            SearchFinished,
            FondIsReady,
            SearchCanceled,
            GameStarted,
            RestoreSearch
        }

        /// <summary>
        /// Built in ConfigureStateMachine, starting in the Init state.
        /// </summary>
        private StateMachine<SearchScreenStates, SearchScreenTrigger> _sm;
        /// <summary>
        /// Server game description, null until OnStartSearchPlayers or OnStopSearching sets it, and
        /// reset to null at each search start. The back button flow and the timer rules depend on
        /// it.
        /// </summary>
        private GameDescription _receivedGameDescription;
        private UserInfo _currentUserInfo;
        /// <summary>
        /// Counts the other players currently connected, excluding the current user; it is never
        /// allowed below zero.
        /// </summary>
        private int _currentUsersAmount;
        private bool _isBackButtonEnabled;
        /// <summary>
        /// Set in SetStartSearchParameters; true only for a private arena with no LastGameId.
        /// </summary>
        private bool _isPrivateRoom;
        /// <summary>
        /// Code of the private room to join; an empty code makes a new private room be created. It
        /// is cleared on entering Init.
        /// </summary>
        private string _roomCode;
        private ISearchScreenDataProvider _searchScreenDataProvider;
        private IBackButtonService _backButtonService;
        private IGameProcessController _gameProcessController;
        private IGameController _gameController;
        private IAsyncUserInfoProvider _asyncUserInfoProvider;
        private IGameStateSyncProvider _syncProvider;
        private INativeSharingService _nativeSharingService;
        private ILongOperationService _longOperationService;
        private ScreenManager _screenManager;
        private DialogManager _dialogManager;

        /// <summary>
        /// Zenject method injection: stores dependencies, subscribes to provider and button events,
        /// then builds the state machine. OnDestroy removes each of these subscriptions.
        /// </summary>
        [Inject]
        private void Init(ISearchScreenDataProvider searchScreenDataProvider, IBackButtonService
            backButtonService, IGameProcessController gameProcessController,
            IGameController gameController, IAsyncUserInfoProvider userInfoProvider,
            IGameStateSyncProvider syncProvider, INativeSharingService nativeSharingService,
            ILongOperationService longOperationService, ScreenManager screenManager,
            DialogManager dialogManager)
        {
            _nativeSharingService = nativeSharingService;
            _longOperationService = longOperationService;
            _screenManager = screenManager;
            _dialogManager = dialogManager;
            _syncProvider = syncProvider;
            _asyncUserInfoProvider = userInfoProvider;
            _gameController = gameController;
            _gameProcessController = gameProcessController;
            _backButtonService = backButtonService;
            _searchScreenDataProvider = searchScreenDataProvider;

            _syncProvider.PlayerSearchRestoring += OnPlayerSearchRestoring;

            _asyncUserInfoProvider.Received += OnCurrentUserInfoReceived;
            _gameController.ArenaSelectedToPlay += OnArenaSelected;
            _searchScreenDataProvider.StartSearchPlayers += OnStartSearchPlayers;
            _searchScreenDataProvider.GamePlayerConnected += OnGamePlayerConnected;
            _searchScreenDataProvider.GameStarting += OnGameStarting;
            _searchScreenDataProvider.LeaveRoomAck += OnAckLeaveRoom;
            _searchScreenDataProvider.PlayerLeftRoom += OnPlayerLeftRoom;
            _searchScreenDataProvider.StopSearchPlayers += OnStopSearching;
            _searchScreenDataProvider.JoinRoomError += OnJoinRoomError;
            _searchScreenDataProvider.StartRoomError += OnStartRoomError;
            _backButton.onClick.AddListener(OnBackButtonPressed);
            _startPrivateGameButton.onClick.AddListener(StartPrivateGame);
            _privateRoomShareButton.onClick.AddListener(SharePrivateGame);

            ConfigureStateMachine();
        }

        private void OnDestroy()
        {
            _syncProvider.PlayerSearchRestoring -= OnPlayerSearchRestoring;
            _asyncUserInfoProvider.Received -= OnCurrentUserInfoReceived;
            _gameController.ArenaSelectedToPlay -= OnArenaSelected;
            _searchScreenDataProvider.StartSearchPlayers -= OnStartSearchPlayers;
            _searchScreenDataProvider.GamePlayerConnected -= OnGamePlayerConnected;
            _searchScreenDataProvider.GameStarting -= OnGameStarting;
            _searchScreenDataProvider.LeaveRoomAck -= OnAckLeaveRoom;
            _searchScreenDataProvider.PlayerLeftRoom -= OnPlayerLeftRoom;
            _searchScreenDataProvider.StopSearchPlayers -= OnStopSearching;
            _searchScreenDataProvider.JoinRoomError -= OnJoinRoomError;
            _searchScreenDataProvider.StartRoomError -= OnStartRoomError;
            _backButton.onClick.RemoveListener(OnBackButtonPressed);
            _startPrivateGameButton.onClick.RemoveListener(StartPrivateGame);
            _privateRoomShareButton.onClick.RemoveListener(SharePrivateGame);
        }

        private void OnCurrentUserInfoReceived(object sender, UserInfoReceivedArgs e)
        {
            _currentUserInfo = e.UserInfo;
        }

        /// <summary>
        /// Selections of playoff arenas are ignored. The room code from the selection later decides
        /// whether a private room is joined or created.
        /// </summary>
        private void OnArenaSelected(object sender, ArenaSelectedArgs e)
        {
            if (_gameController.LastSelectedArena.IsPlayoffGameMode)
                return;

            _roomCode = e.RoomCode;
            _sm.Fire(SearchScreenTrigger.StartSearch);
        }

        /// <summary>
        /// The null check lets a restore run with no arena selected, which
        /// RestoringSearchStateEntry then turns into a cancel.
        /// </summary>
        private void OnPlayerSearchRestoring(object sender, EventArgs e)
        {
            if (_gameController.IsReplay || (_gameController.LastSelectedArena != null &&
                                             _gameController.LastSelectedArena.IsPlayoffGameMode))
                return;

            _sm.Fire(SearchScreenTrigger.RestoreSearch);
        }

        private void ConfigureStateMachine()
        {
            _sm = new StateMachine<SearchScreenStates, SearchScreenTrigger>(SearchScreenStates.Init);
            // The empty handler makes triggers the current state does not permit get ignored
            // instead of throwing; for example FondIsReady from OnGameStarting only acts in
            // MakeFond.
            _sm.OnUnhandledTrigger((states, trigger) => { });
            _sm.OnTransitioned(t => Debug.LogFormat("TRANSITION FROM {0} TO {1} BY {2}", t.Source, t.Destination,
                t.Trigger));

            _sm.Configure(SearchScreenStates.Init)
                .OnEntry(() => { InitStateEntry(); })
                .Permit(SearchScreenTrigger.StartSearch, SearchScreenStates.Searching)
                .Permit(SearchScreenTrigger.RestoreSearch, SearchScreenStates.RestoringSearch);

            _sm.Configure(SearchScreenStates.Searching)
                .OnEntry(() => { SearchingStateEntry(); })
                .Permit(SearchScreenTrigger.SearchCanceled, SearchScreenStates.CancelingSearch)
                .Permit(SearchScreenTrigger.SearchFinished, SearchScreenStates.MakeFond);

            // RestoringSearch permits the same exits as Searching but sends no start or join
            // request on entry.
            _sm.Configure(SearchScreenStates.RestoringSearch)
                .OnEntry(() => { RestoringSearchStateEntry(); })
                .Permit(SearchScreenTrigger.SearchCanceled, SearchScreenStates.CancelingSearch)
                .Permit(SearchScreenTrigger.SearchFinished, SearchScreenStates.MakeFond);

            _sm.Configure(SearchScreenStates.MakeFond)
                .OnEntry(() => { MakeFondStateEntry(); })
                .Permit(SearchScreenTrigger.FondIsReady, SearchScreenStates.StartingGame);

            _sm.Configure(SearchScreenStates.StartingGame)
                .OnEntry(() => { StartingGameStateEntry(); })
                .Permit(SearchScreenTrigger.GameStarted, SearchScreenStates.Init);

            // CancelingSearch permits SearchCanceled back to Init, and its own entry action fires
            // that trigger once cleanup is done.
            _sm.Configure(SearchScreenStates.CancelingSearch)
                .OnEntry(() => { CancelingSearchStateEntry(); })
                .Permit(SearchScreenTrigger.SearchCanceled, SearchScreenStates.Init);
        }

        private void InitStateEntry()
        {
            _roomCode = String.Empty;
        }

        /// <summary>
        /// SetStartSearchParameters must run first because it computes _isPrivateRoom. A private
        /// arena with an empty _roomCode creates a room and one with a code joins it; a public
        /// arena requests a game with LastGameId and the selected arena id.
        /// </summary>
        private void SearchingStateEntry()
        {
            SetStartSearchParameters();

            if (_isPrivateRoom)
            {
                if(String.IsNullOrEmpty(_roomCode))
                    _searchScreenDataProvider.CreatePrivateGame();
                else
                    _searchScreenDataProvider.JoinPrivateGame(_roomCode);
            }
            else
            {
                _searchScreenDataProvider.StartGame(
                    _gameProcessController.LastGameId,
                    _gameController.LastSelectedArenaId);
            }
        }

        /// <summary>
        /// Resets the count, description and UI for a new search and shows the current user in its
        /// own view. It reads _currentUserInfo, so user info must be received before a search
        /// starts. For example, an arena with MaxPlayers 4 puts the first three slots into Search
        /// mode.
        /// </summary>
        private void SetStartSearchParameters()
        {
            _currentUsersAmount = 0;
            _receivedGameDescription = null;
            Show();
            IsBackButtonEnabled = true;
            PrizePanelHelper.Hide();
            _backButtonService.Register(this);
            PlayButtonHelper.Hide();
            _currentUser.GamePlayerInfoData = new GamePlayerInfo
            {
                AvatarUrl = _currentUserInfo.AvatarUrl,
                PlayerId = _currentUserInfo.PlayerId,
                Nickname = _currentUserInfo.NickName,
                BetSoft = _gameController.LastSelectedArena.Info.PriceSC,
            };
            _currentUser.CurrentMode = SearchPlayerView.Mode.Full;
            ShowSearchAnimation(_gameController.LastSelectedArena.MaxPlayers - 1);
            Debug.Log("Ready to send play!");

            // Computed after the UI setup and read by SearchingStateEntry right after this method
            // returns.
            _isPrivateRoom = _gameController.LastSelectedArena.PrivateArena &&
                             string.IsNullOrEmpty(_gameProcessController.LastGameId);
            _privateRoomNumber.gameObject.SetActive(false);
            _privateRoomShareButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// With no selected arena there is nothing to restore, so the search is canceled and passes
        /// through CancelingSearch back to Init.
        /// </summary>
        private void RestoringSearchStateEntry()
        {
            if (_gameController.LastSelectedArena == null)
            {
                _sm.Fire(SearchScreenTrigger.SearchCanceled);
            }
            else
            {
                SetStartSearchParameters();
            }
        }

        /// <summary>
        /// Runs when the server ends the search: slots that are not Full are cleared to Empty, the
        /// wait timer stops, and the coroutine fires FondIsReady once the prize display finishes.
        /// </summary>
        private void MakeFondStateEntry()
        {
            foreach (var player in _players.Where(p => p.CurrentMode != SearchPlayerView.Mode.Full))
            {
                player.CurrentMode = SearchPlayerView.Mode.Empty;
            }

            _timerController.Stop();
            StartCoroutine(StartMakeFond());
        }

        /// <summary>
        /// Closes a leave-rejected dialog that may still be open and stops handling the back
        /// button. It then starts the game with the arena id and LastGameId and returns the machine
        /// to Init.
        /// </summary>
        private void StartingGameStateEntry()
        {
            _dialogManager.Close(Dialog.LobbyReturningRejected);
            _backButtonService.UnRegister(this);
            _gameController.StartGame(_gameController.LastSelectedArena.Info.Id, _gameProcessController.LastGameId);
            _sm.Fire(SearchScreenTrigger.GameStarted);
        }

        /// <summary>
        /// Unregisters from the back button service, empties every slot, shows the lobby and tells
        /// the game controller to cancel, then fires SearchCanceled to reach Init.
        /// </summary>
        private void CancelingSearchStateEntry()
        {
            _backButtonService.UnRegister(this);
            ClearPlayers();
            _screenManager.Show(GameScreen.Lobby);
            _gameController.CancelSearchGame();
            _sm.Fire(SearchScreenTrigger.SearchCanceled);
        }

        private void Show()
        {
            _screenManager.Show(GameScreen.Search);
        }

        private void ClearPlayers()
        {
            _currentUser.CurrentMode = SearchPlayerView.Mode.Empty;
            foreach (var player in _players)
            {
                player.CurrentMode = SearchPlayerView.Mode.Empty;
            }
        }

        private void StartPrivateGame()
        {
            _searchScreenDataProvider.StartPrivateGame(_roomCode);
        }

        private void SharePrivateGame()
        {
            // Shares a localized message with the room code inserted into it.
            _nativeSharingService.ShareText("", string.Format(ScriptLocalization.share_code_message, _roomCode));
        }

        /// <summary>
        /// EXPECTS that least one search player WILL became FULL PLAYER
        ///  -- so number of Full + Current players EQUALS to expected Max amount
        /// </summary>
        private IEnumerator StartMakeFond()
        {
            // The current user goes first, then the Full slots in array order; with two connected
            // opponents ShowStartFond gets three views. It needs _receivedGameDescription, which
            // OnStopSearching sets before firing SearchFinished.
            var allPlayers = _players
                .Where(p => p.CurrentMode == SearchPlayerView.Mode.Full)
                .ToList();
            allPlayers.Insert(0, _currentUser);
            yield return _prizeController.ShowStartFond(allPlayers, _receivedGameDescription.PrizeTotalSoft);
            _sm.Fire(SearchScreenTrigger.FondIsReady);
        }

        private void ShowSearchAnimation(int maxPlayersCount)
        {
            // Precondition: maxPlayersCount is at most _players.Length, otherwise indexing past
            // the array throws.
            for (int i = 0; i < maxPlayersCount; i++)
            {
                _players[i].CurrentMode = SearchPlayerView.Mode.Search;
            }
        }


        private void OnStopSearching(object sender, SearchFinishedArgs e)
        {
            if (_gameController.IsReplay || _gameController.LastSelectedArena.IsPlayoffGameMode)
                return;

            Debug.LogFormat("Received search finished, game description = {0}", e.GameDescription);
            // Stored before firing SearchFinished because StartMakeFond reads its PrizeTotalSoft.
            _receivedGameDescription = e.GameDescription;
            PlayButtonHelper.Hide();
            _sm.Fire(SearchScreenTrigger.SearchFinished);
        }

        private void OnGamePlayerConnected(object sender, PlayerConnectedArgs args)
        {
            if (_gameController.IsReplay || _gameController.LastSelectedArena.IsPlayoffGameMode)
                return;

            Debug.LogFormat("PlayerConnectedHandler, total users: 1 (current) + {0}", _currentUsersAmount);

            // The server also reports the current user; that case is only logged, so it neither
            // takes a slot nor adds to the count.
            if (args.PlayerInfo.PlayerId.Equals(_currentUserInfo.PlayerId))
            {
                //we havent got current GamePlayer, just check id
                Debug.LogFormat("CURRENT PLAYER CONNECTED = {0}", args.PlayerInfo.PlayerId);
                return;
            }

            Debug.LogFormat("NEW PLAYER CONNECTED = {0}", args.PlayerInfo.PlayerId);
            _currentUsersAmount++;

            // The new player takes the first slot still searching. When none is left the count
            // still rises but no view changes.
            var emptyPlayer = _players.FirstOrDefault(p => p.CurrentMode == SearchPlayerView.Mode.Search);
            if (emptyPlayer != null)
            {
                emptyPlayer.GamePlayerInfoData = args.PlayerInfo;
                emptyPlayer.CurrentMode = SearchPlayerView.Mode.Full;
            }

            UpdateTimerAndBackButtonState();
        }

        private void OnGameStarting(object sender, EventArgs eventArgs)
        {
            if (_gameController.IsReplay || _gameController.LastSelectedArena.IsPlayoffGameMode)
                return;
            // FondIsReady is only permitted in MakeFond, and in other states the unhandled-trigger
            // handler drops it.
            _sm.Fire(SearchScreenTrigger.FondIsReady);
        }

        /// <summary>
        /// Reply to the LeaveRoom request sent from OnBackButtonPressed. The button is made
        /// interactable again; an allowed leave then cancels the search and a refused one shows the
        /// rejection dialog.
        /// </summary>
        private void OnAckLeaveRoom(object sender, LeaveRoomAckArgs e)
        {
            if (_gameController.IsReplay || _gameController.LastSelectedArena.IsPlayoffGameMode)
                return;

            _backButton.interactable = true;
            _isBackButtonEnabled = e.LeaveRoomAck.Allowed;
            HandleBackButton(_isBackButtonEnabled);
        }

        private void OnPlayerLeftRoom(object sender, PlayerLeftRoomArgs e)
        {
            if (_gameController.IsReplay || _gameController.LastSelectedArena.IsPlayoffGameMode)
                return;

            Debug.LogFormat("Player left room received: {0}", e.LeftPlayerInfo.PlayerId);

            // Only slots that already hold player data are searched. A player not found is logged
            // and ignored without changing the count.
            var leftPlayerView = _players
                .FirstOrDefault(p => p.GamePlayerInfoData != null
                                     && string.Equals(p.GamePlayerInfoData.PlayerId, e.LeftPlayerInfo.PlayerId));

            if (leftPlayerView == null)
            {
                Debug.LogWarningFormat("Not found player for leaving room, id = {0}", e.LeftPlayerInfo.PlayerId);
                return;
            }

            _currentUsersAmount--;
            if (_currentUsersAmount < 0)
            {
                _currentUsersAmount = 0;
            }

            // The freed slot goes back to searching so a later connection can fill it.
            leftPlayerView.CurrentMode = SearchPlayerView.Mode.Search;

            UpdateTimerAndBackButtonState();
        }

        /// <summary>
        /// Receives the game description when a search begins. For example, three slots plus the
        /// current user allow four players, so a server maximum of five is logged and dropped,
        /// leaving the description unset. For a private room the returned code is shown with a
        /// share button, and the game id is saved to LastGameId.
        /// </summary>
        private void OnStartSearchPlayers(object sender, GameStartingArgs args)
        {
            if (_gameController.IsReplay || _gameController.LastSelectedArena.IsPlayoffGameMode)
                return;

            _longOperationService.FinishLongOperation(LongOperationType.PrivateGame);
            int maxFromServer = args.GameDescription.MaxPlayersCount;
            int maxPlayersCount = _players.Length + 1;

            if (maxFromServer > maxPlayersCount)
            {
                Debug.LogWarning("Invalid players count from server");
                return;
            }

            if (_isPrivateRoom)
            {
                _roomCode = args.GameDescription.RoomCode;
                _privateRoomNumber.text = $"{ScriptLocalization.table} #{_roomCode}";
                _privateRoomNumber.gameObject.SetActive(true);
                _privateRoomShareButton.gameObject.SetActive(true);
            }

            _receivedGameDescription = args.GameDescription;
            _gameProcessController.LastGameId = args.GameDescription.Id;
            Debug.LogFormat("STARTING GAME RECEIVED: {0}", _receivedGameDescription);
        }

        /// <summary>
        /// Shows an error dialog naming the room code and shows the play button again so the start
        /// can be requested once more.
        /// </summary>
        private void OnStartRoomError(object sender, RoomErrorArgs e)
        {
            if (_gameController.LastSelectedArena.IsPlayoffGameMode)
                return;

            Debug.LogWarning(e.Error.Description);
            string errorDescription = string.Format(ScriptLocalization.private_arena_start_error_explanation, _roomCode);
            string errorTitle = ScriptLocalization.private_arena_start_error_title;
            _dialogManager.Show(Dialog.CommonError, errorDescription, errorTitle, "OK");
            PlayButtonHelper.Show();
        }

        /// <summary>
        /// A failed join ends the search and returns to the lobby through CancelingSearch.
        /// </summary>
        private void OnJoinRoomError(object sender, RoomErrorArgs e)
        {
            if (_gameController.LastSelectedArena.IsPlayoffGameMode)
                return;

            Debug.LogWarning(e.Error.Description);
            _sm.Fire(SearchScreenTrigger.SearchCanceled);
        }

        /// <summary>
        /// Reads _receivedGameDescription, so it must be set before players connect or leave. For
        /// example, MinPlayersCount 3 with two opponents gives 2 + 1 &gt;= 3. A public search then
        /// starts its wait timer (if not running) and disables back, while a private room shows the
        /// play button and keeps back enabled. Below the minimum the timer stops, or the private
        /// hint appears.
        /// </summary>
        private void UpdateTimerAndBackButtonState()
        {
            bool noMorePlayerNeeded = _currentUsersAmount
                                      + 1 >= _receivedGameDescription.MinPlayersCount;

            if (noMorePlayerNeeded)
            {
                if (_isPrivateRoom)
                {
                    PlayButtonHelper.Show();
                    _hintController.Hide();
                }
                else
                    if (!_timerController.IsRunning)
                        _timerController.StartTimer(_receivedGameDescription.WaitOtherTimeoutSec, 0f);
            }
            else
            {
                if (_isPrivateRoom)
                {
                    PlayButtonHelper.Hide();
                    _hintController.ShowHint("private_arena_hint");
                }
                else
                    _timerController.Stop();
            }

            IsBackButtonEnabled = !noMorePlayerNeeded || _isPrivateRoom;
        }

        /// <summary>
        /// Used by a server acknowledgement or a press while back is disabled: leaving cancels the
        /// search, otherwise the rejection dialog is shown.
        /// </summary>
        private void HandleBackButton(bool leavingAllowed)
        {
            if (leavingAllowed)
            {
                _sm.Fire(SearchScreenTrigger.SearchCanceled);
            }
            else
            {
                _dialogManager.Show(Dialog.LobbyReturningRejected, null, null);
            }
        }

        /// <summary>
        /// The setter keeps the flag, the button's interactable state and its show/hide helper in
        /// step.
        /// </summary>
        private bool IsBackButtonEnabled
        {
            get => _isBackButtonEnabled;
            set
            {
                Debug.LogFormat("Search screen back button ENABLED state changed from {0} to {1}", _isBackButtonEnabled,
                    value);

                _isBackButtonEnabled = value;
                _backButton.interactable = value;
                BackButtonHelper.IsShown = value;
            }
        }

        /// <summary>
        /// Bound to the back button's click in Init. When disabled it shows the rejection dialog.
        /// With no game description yet it cancels at once without asking the server. Otherwise it
        /// locks the button and sends LeaveRoom, and OnAckLeaveRoom completes the step.
        /// </summary>
        public void OnBackButtonPressed()
        {
            if (!IsBackButtonEnabled)
            {
                HandleBackButton(false);
                return;
            }

            Debug.LogFormat("Search back, RGD = null ? = {0}", _receivedGameDescription == null);
            if (_receivedGameDescription == null)
            {
                _sm.Fire(SearchScreenTrigger.SearchCanceled);
                return;
            }
            _backButton.interactable = false;
            Debug.LogFormat("ask leave room, id = {0}, arena id = {1}", _receivedGameDescription.Id,
                _receivedGameDescription.ArenaId);
            _searchScreenDataProvider.LeaveRoom(_receivedGameDescription.Id, _receivedGameDescription.ArenaId);
        }
    }
}
