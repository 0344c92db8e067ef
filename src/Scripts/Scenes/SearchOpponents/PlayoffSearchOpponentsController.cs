/*
 * Runs the playoff matchmaking screen through a Stateless state machine. The screen moves from
 * Init into a fresh or restored search, shows the prize fund, starts the game, shows or restores
 * the playoff bracket, and cancels back to the lobby. Network and game-controller events either
 * fire triggers or redraw views, and each handler returns early unless the last selected arena is
 * in playoff game mode. The handlers and state entry actions share _playoffStateSyncData,
 * _receivedGameDescription, _currentUserInfo and _currentUsersAmount. Several entry actions fire
 * the next trigger themselves, so one event can chain through several states before returning to
 * Init.
 */
using System;
using System.Collections;
using System.Linq;
using Assets.Scripts.BackButton;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.Scenes.LongOperation;
using Assets.Scripts.Scenes.MainGame;
using Assets.Scripts.Scenes.Results;
using Assets.Scripts.Services;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Utils;
using JetBrains.Annotations;
using Stateless;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Scenes.SearchOpponents
{
	/// <summary>
	/// Registers itself with the back button service only while leaving is meaningful, and
	/// unregisters when a game starts or the search is cancelled.
	/// </summary>
	public class PlayoffSearchOpponentsController : MonoBehaviour, IBackButtonHandler
	{
		/// <summary>
		/// Init is the idle state; StartingGame and CancelingSearch both fall back to it from their
		/// own entry actions.
		/// </summary>
		private enum SearchScreenStates
		{
			Init,
			Searching,
			StartingGame,
			MakeFond,
			CancelingSearch,
			RestoringSearch,
			PlayoffCycle,
			PlayoffRestoring
		}

		private enum SearchScreenTrigger
		{
			StartSearch,
			SearchFinished,
			FondIsReady,
			SearchCanceled,
			GameStarted,
			RestoreSearch,
			PlayoffCycle,
			ContinuePlayoffCycle,
			FinishPlayoffCycle,
			PlayoffRestore
		}

		/// <summary>
		/// One bracket slot holding the two opposing player views of a pair.
		/// </summary>
		[Serializable]
		public class PlayersPairView
		{
			public PlayoffSearchPlayerView First;
			public PlayoffSearchPlayerView Second;
		}

		/// <summary>
		/// Slots filled by connecting opponents during the search; the current user is not among
		/// them.
		/// </summary>
		[SerializeField] private PlayoffSearchPlayerView[] _startSearchPlayers;
		/// <summary>
		/// Bracket slots. Indices 0 to 3 hold the first-round pairs, 4 to 6 are filled from winners
		/// of server pairs 0 to 5, and the last element is treated as the final pair.
		/// </summary>
		[SerializeField] private PlayersPairView[] _playoffPlayersPair;
		[SerializeField] private ShowHideView _centralUserShowHide;
		[SerializeField] private ShowHideAnimationHelper _backButtonHelper;
		[SerializeField] private PlayoffPrizeController _resultPrizeController;
		[SerializeField] private Button _backButton;
		[SerializeField] private Button _shareButton;

		private StateMachine<SearchScreenStates, SearchScreenTrigger> _sm;
		private PlayoffStateSyncDto _playoffStateSyncData;
		private GameDescription _receivedGameDescription;
		private UserInfo _currentUserInfo;
		/// <summary>
		/// Counts connected opponents only, so the current user is added back as +1 when compared
		/// with the minimum player count.
		/// </summary>
		private int _currentUsersAmount;
		private bool _isBackButtonEnabled;
		private ISearchScreenDataProvider _searchScreenDataProvider;
		private IBackButtonService _backButtonService;
		private IGameProcessController _gameProcessController;
		private IGameController _gameController;
		private IAsyncUserInfoProvider _asyncUserInfoProvider;
		private IGameStateSyncProvider _syncProvider;
		private ILongOperationService _longOperationService;
		private ScreenManager _screenManager;
		private DialogManager _dialogManager;
		private IMoneyService _moneyService;
		private INativeSharingService _nativeSharingService;
		private const float TIME_BEFORE_SHOW_CENTRAL_PANEL = 1.5f;
		private const float TIME_SHOW_CENTRAL_PANEL = 1f;

		public string BackButtonHandlerId
		{
			get { return "playoff_search"; }
		}

		/// <summary>
		/// Injection entry point that stores services, subscribes every event handler and builds
		/// the state machine, so no handler can fire before _sm exists.
		/// </summary>
		[Inject]
		private void Init(
			ISearchScreenDataProvider searchScreenDataProvider,
			IBackButtonService backButtonService,
			IGameProcessController gameProcessController,
			IGameController gameController,
			IAsyncUserInfoProvider userInfoProvider,
			IGameStateSyncProvider syncProvider,
			ILongOperationService longOperationService,
			ScreenManager screenManager,
			DialogManager dialogManager,
			IMoneyService moneyService,
			INativeSharingService nativeSharingService)
		{
			_longOperationService = longOperationService;
			_screenManager = screenManager;
			_dialogManager = dialogManager;
			_syncProvider = syncProvider;
			_asyncUserInfoProvider = userInfoProvider;
			_gameController = gameController;
			_gameProcessController = gameProcessController;
			_backButtonService = backButtonService;
			_searchScreenDataProvider = searchScreenDataProvider;
			_moneyService = moneyService;
			_nativeSharingService = nativeSharingService;

			_syncProvider.PlayerSearchRestoring += OnPlayerSearchRestoring;
			_syncProvider.PlayoffRestoring += OnPlayoffRestoring;

			_asyncUserInfoProvider.Received += OnCurrentUserInfoReceived;

			_gameController.ArenaSelectedToPlay += OnArenaSelected;
			_gameController.PlayoffCycleFinished += OnPlayoffCycleFinished;
			_searchScreenDataProvider.PlayoffStateSync += OnPlayoffStateSync;
			_searchScreenDataProvider.StartSearchPlayers += OnStartSearchPlayers;
			_searchScreenDataProvider.GamePlayerConnected += OnGamePlayerConnected;
			_searchScreenDataProvider.GameStarting += OnGameStarting;
			_searchScreenDataProvider.LeaveRoomAck += OnAckLeaveRoom;
			_searchScreenDataProvider.PlayerLeftRoom += OnPlayerLeftRoom;
			_searchScreenDataProvider.StopSearchPlayers += OnStopSearching;

			_backButton.onClick.AddListener(OnBackButtonPressed);
			_shareButton.onClick.AddListener(ShareResults);

			// The share button stays hidden until RewardWinnerPlayer reveals it.
			_shareButton.gameObject.SetActive(false);
			ConfigureStateMachine();
		}

		/// <summary>
		/// Removes exactly the subscriptions and listeners added in Init.
		/// </summary>
		private void OnDestroy()
		{
			_syncProvider.PlayerSearchRestoring -= OnPlayerSearchRestoring;
			_syncProvider.PlayoffRestoring -= OnPlayoffRestoring;

			_asyncUserInfoProvider.Received -= OnCurrentUserInfoReceived;

			_gameController.ArenaSelectedToPlay -= OnArenaSelected;
			_gameController.PlayoffCycleFinished -= OnPlayoffCycleFinished;
			_searchScreenDataProvider.PlayoffStateSync -= OnPlayoffStateSync;
			_searchScreenDataProvider.StartSearchPlayers -= OnStartSearchPlayers;
			_searchScreenDataProvider.GamePlayerConnected -= OnGamePlayerConnected;
			_searchScreenDataProvider.GameStarting -= OnGameStarting;
			_searchScreenDataProvider.LeaveRoomAck -= OnAckLeaveRoom;
			_searchScreenDataProvider.PlayerLeftRoom -= OnPlayerLeftRoom;
			_searchScreenDataProvider.StopSearchPlayers -= OnStopSearching;

			_backButton.onClick.RemoveListener(OnBackButtonPressed);
			_shareButton.onClick.RemoveListener(ShareResults);
		}

		private void OnCurrentUserInfoReceived(object sender, UserInfoReceivedArgs e)
		{
			_currentUserInfo = e.UserInfo;
		}

		/// <summary>
		/// Arena selection starts a search only for playoff arenas; other modes are handled
		/// elsewhere.
		/// </summary>
		private void OnArenaSelected(object sender, ArenaSelectedArgs e)
		{
			if (!_gameController.LastSelectedArena.IsPlayoffGameMode)
			{
				return;
			}

			_sm.Fire(SearchScreenTrigger.StartSearch);
		}

		private void OnPlayoffCycleFinished(object sender, EventArgs e)
		{
			if (!_gameController.LastSelectedArena.IsPlayoffGameMode)
			{
				return;
			}

			_sm.Fire(SearchScreenTrigger.PlayoffCycle);
		}

		/// <summary>
		/// Replays do not restore the search screen.
		/// </summary>
		private void OnPlayerSearchRestoring(object sender, EventArgs e)
		{
			if (_gameController.IsReplay || !_gameController.LastSelectedArena.IsPlayoffGameMode)
			{
				return;
			}
			_sm.Fire(SearchScreenTrigger.RestoreSearch);
		}

		private void OnPlayoffRestoring(object sender, PlayoffStateSyncArgs e)
		{
			if (!_gameController.LastSelectedArena.IsPlayoffGameMode)
			{
				return;
			}
			// Stored before firing, because PlayoffRestoringStateEntry reads it during the
			// transition.
			_playoffStateSyncData = e.PlayoffStateSync;
			_sm.Fire(SearchScreenTrigger.PlayoffRestore);
		}

		/// <summary>
		/// Triggers the current state does not permit are dropped silently by the empty
		/// unhandled-trigger callback, and each transition is logged.
		/// </summary>
		private void ConfigureStateMachine()
		{
			_sm = new StateMachine<SearchScreenStates, SearchScreenTrigger>(SearchScreenStates.Init);

			_sm.OnUnhandledTrigger((states, trigger) => {});
			_sm.OnTransitioned(transition => Debug.LogFormat("TRANSITION FROM {0} TO {1} BY {2}", transition.Source, transition.Destination, transition.Trigger));

			// Init also permits SearchCanceled, so a cancel fired while idle still runs
			// CancelingSearchStateEntry and returns to the lobby.
			_sm
				.Configure(SearchScreenStates.Init)
				.OnEntry(() => { })
				.Permit(SearchScreenTrigger.StartSearch, SearchScreenStates.Searching)
				.Permit(SearchScreenTrigger.RestoreSearch, SearchScreenStates.RestoringSearch)
				.Permit(SearchScreenTrigger.PlayoffCycle, SearchScreenStates.PlayoffCycle)
				.Permit(SearchScreenTrigger.SearchCanceled, SearchScreenStates.CancelingSearch)
				.Permit(SearchScreenTrigger.PlayoffRestore, SearchScreenStates.PlayoffRestoring);

			_sm
				.Configure(SearchScreenStates.Searching)
				.OnEntry(() => SearchingStateEntry())
				.Permit(SearchScreenTrigger.SearchCanceled, SearchScreenStates.CancelingSearch)
				.Permit(SearchScreenTrigger.SearchFinished, SearchScreenStates.MakeFond);

			_sm
				.Configure(SearchScreenStates.RestoringSearch)
				.OnEntry(() => RestoringSearchStateEntry())
				.Permit(SearchScreenTrigger.SearchCanceled, SearchScreenStates.CancelingSearch)
				.Permit(SearchScreenTrigger.SearchFinished, SearchScreenStates.MakeFond);

			// MakeFond can only advance, through FondIsReady from the coroutine or from
			// OnGameStarting.
			_sm
				.Configure(SearchScreenStates.MakeFond)
				.OnEntry(() => MakeFondStateEntry())
				.Permit(SearchScreenTrigger.FondIsReady, SearchScreenStates.StartingGame);

			_sm
				.Configure(SearchScreenStates.PlayoffCycle)
				.OnEntry(() => PlayoffCycleStateEntry())
				.Permit(SearchScreenTrigger.ContinuePlayoffCycle, SearchScreenStates.StartingGame)
				.Permit(SearchScreenTrigger.FinishPlayoffCycle, SearchScreenStates.CancelingSearch);

			// Restoring waits for a later trigger instead of deciding itself, and it can also
			// switch to the normal PlayoffCycle flow.
			_sm
				.Configure(SearchScreenStates.PlayoffRestoring)
				.OnEntry(() => PlayoffRestoringStateEntry())
				.Permit(SearchScreenTrigger.ContinuePlayoffCycle, SearchScreenStates.StartingGame)
				.Permit(SearchScreenTrigger.PlayoffCycle, SearchScreenStates.PlayoffCycle)
				.Permit(SearchScreenTrigger.FinishPlayoffCycle, SearchScreenStates.CancelingSearch);

			// StartingGame immediately fires GameStarted from its entry, so the machine is back in
			// Init when the entry action returns.
			_sm
				.Configure(SearchScreenStates.StartingGame)
				.OnEntry(() => StartingGameStateEntry())
				.Permit(SearchScreenTrigger.GameStarted, SearchScreenStates.Init);

			_sm
				.Configure(SearchScreenStates.CancelingSearch)
				.OnEntry(() => CancelingSearchStateEntry())
				.Permit(SearchScreenTrigger.SearchCanceled, SearchScreenStates.Init);
		}

		/// <summary>
		/// Resets the screen, then asks the server to start or join the game; the reply comes back
		/// through StartSearchPlayers, GamePlayerConnected and StopSearchPlayers.
		/// </summary>
		private void SearchingStateEntry()
		{
			SetStartSearchParameters();
			_searchScreenDataProvider.StartGame(_gameProcessController.LastGameId, _gameController.LastSelectedArenaId);
		}

		/// <summary>
		/// Reads _currentUserInfo, which only OnCurrentUserInfoReceived sets, so that event must
		/// arrive before a search starts.
		/// </summary>
		private void SetStartSearchParameters()
		{
			_shareButton.gameObject.SetActive(false);
			_currentUsersAmount = 0;
			_receivedGameDescription = null;
			_screenManager.Show(GameScreen.PlayoffSearch);
			IsBackButtonEnabled = true;
			_backButtonService.Register(this);

			_centralUserShowHide.Hide();
			// The current user occupies the first view of bracket pair 0 in Short mode, with the
			// arena's price as the bet.
			_playoffPlayersPair[0].First.GamePlayerInfoData = new GamePlayerInfo
			{
				AvatarUrl = _currentUserInfo.AvatarUrl,
				PlayerId = _currentUserInfo.PlayerId,
				Nickname = _currentUserInfo.NickName,
				BetSoft = _gameController.LastSelectedArena.Info.PriceHC
			};
			_playoffPlayersPair[0].First.CurrentMode = PlayoffSearchPlayerView.Mode.Short;

			// One slot fewer than the arena maximum, because the current user is shown separately;
			// with MaxPlayers 8, slots 0 to 6 switch to Search.
			ShowSearchAnimation(_gameController.LastSelectedArena.MaxPlayers - 1);
		}

		private void RestoringSearchStateEntry()
		{
			// Without a selected arena there is nothing to restore, so the screen goes straight to
			// cancelling.
			if (_gameController.LastSelectedArena == null)
			{
				_sm.Fire(SearchScreenTrigger.SearchCanceled);
				return;
			}

			SetStartSearchParameters();
		}

		private void MakeFondStateEntry()
		{
			StartCoroutine(ShowFondAndCentralPanelCoroutine());
		}

		/// <summary>
		/// Uses the sync data stored by OnPlayoffStateSync or OnPlayoffRestoring. A loser stays on
		/// the bracket with the back button enabled. A decided final rewards the winner and stays
		/// here. Everyone else continues to StartingGame for the next round.
		/// </summary>
		private void PlayoffCycleStateEntry()
		{
			_screenManager.Show(GameScreen.PlayoffSearch);

			UpdatePlayoffPlayersView();

			bool isLoser = false;

			foreach (string loserId in _playoffStateSyncData.Losers)
			{
				if (_currentUserInfo.PlayerId == loserId)
				{
					isLoser = true;
					_backButtonService.Register(this);
					IsBackButtonEnabled = true;
					break;
				}
			}

			// This check comes after the loser loop, so a losing user still sees the final reward
			// if the playoff has ended.
			if (_playoffStateSyncData.PlayoffResult != null && _playoffStateSyncData.PlayoffResult.Winner != null)
			{
				RewardWinnerPlayer();
				return;
			}

			if (!isLoser)
			{
				_sm.Fire(SearchScreenTrigger.ContinuePlayoffCycle);
			}
		}

		/// <summary>
		/// Redraws the bracket and enables leaving for a loser, but fires no trigger, so the
		/// machine waits here for PlayoffCycle, ContinuePlayoffCycle or FinishPlayoffCycle.
		/// </summary>
		private void PlayoffRestoringStateEntry()
		{
			_screenManager.Show(GameScreen.PlayoffSearch);

			UpdatePlayoffPlayersView();

			foreach (string loserId in _playoffStateSyncData.Losers)
			{
				if (_currentUserInfo.PlayerId == loserId)
				{
					_backButtonService.Register(this);
					IsBackButtonEnabled = true;
					break;
				}
			}
		}

		/// <summary>
		/// Closes any open rejection dialog and stops handling back presses before handing control
		/// to the game controller.
		/// </summary>
		private void StartingGameStateEntry()
		{
			_dialogManager.Close(Dialog.LobbyReturningRejected);
			_backButtonService.UnRegister(this);
			_gameController.StartGame(_gameController.LastSelectedArena.Info.Id, _gameProcessController.LastGameId);
			// Returning to Init lets the next arena selection or playoff cycle fire again.
			_sm.Fire(SearchScreenTrigger.GameStarted);
		}

		/// <summary>
		/// Clears the bracket but not the search slots, shows the lobby, tells the game controller
		/// to cancel, then returns to Init.
		/// </summary>
		private void CancelingSearchStateEntry()
		{
			_backButtonService.UnRegister(this);
			ClearPlayers();
			_screenManager.Show(GameScreen.Lobby);
			_gameController.CancelSearchGame();
			_sm.Fire(SearchScreenTrigger.SearchCanceled);
		}

		/// <summary>
		/// Matches the playoff winner against the final pair's first player and assumes the second
		/// player otherwise, then plays the reward at that view with the Hard amount.
		/// </summary>
		private void RewardWinnerPlayer()
		{
			PlayoffSearchPlayerView winner = null;
			if (_playoffStateSyncData
				.PlayoffResult.Winner.PlayerId == _playoffPlayersPair[_playoffPlayersPair.Length - 1].First
				.RoundUserInfoData.PlayerId)
			{
				winner = _playoffPlayersPair[_playoffPlayersPair.Length - 1].First;
			}
			else
			{
				winner = _playoffPlayersPair[_playoffPlayersPair.Length - 1].Second;
			}

			winner.IsWinner = true;
			_resultPrizeController.RewardPlayer(winner.transform, winner.BubbleAnim,
				_playoffStateSyncData.PlayoffResult.Hard);
			_shareButton.gameObject.SetActive(true);
			_moneyService.GetMoney();
			_backButtonService.Register(this);
			IsBackButtonEnabled = true;
		}

		/// <summary>
		/// Order matters: UpdateLoserPlayersView compares against RoundUserInfoData written by the
		/// first two updates.
		/// </summary>
		private void UpdatePlayoffPlayersView()
		{
			UpdateStartPlayersView();
			UpdateWinnerPlayersView();
			UpdateLoserPlayersView();
		}

		/// <summary>
		/// Assumes at least four server pairs, each with two users; Users[0] goes to First and
		/// Users[1] to Second.
		/// </summary>
		private void UpdateStartPlayersView()
		{
			for (int i = 0; i <= 3; i++)
			{
				_playoffPlayersPair[i].First.RoundUserInfoData = _playoffStateSyncData.Pairs[i].Users[0];
				_playoffPlayersPair[i].First.CurrentMode = PlayoffSearchPlayerView.Mode.Full;
				_playoffPlayersPair[i].Second.RoundUserInfoData = _playoffStateSyncData.Pairs[i].Users[1];
				_playoffPlayersPair[i].Second.CurrentMode = PlayoffSearchPlayerView.Mode.Full;
			}
		}

		/// <summary>
		/// Server pair i feeds bracket pair i/2+4, with even i to First and odd i to Second. For
		/// example, winners of pairs 2 and 3 become First and Second of bracket pair 5, and pairs 4
		/// and 5 fill pair 6.
		/// </summary>
		private void UpdateWinnerPlayersView()
		{
			for (int i = 0; i <= 5; i++)
			{
				if (_playoffStateSyncData.Pairs[i].Winner != null)
				{
					if ((i + 2) % 2 == 0)
					{
						_playoffPlayersPair[i / 2 + 4].First.RoundUserInfoData =
							_playoffStateSyncData.Pairs[i].Winner;
						_playoffPlayersPair[i / 2 + 4].First.CurrentMode =
							PlayoffSearchPlayerView.Mode.Full;
					}
					else
					{
						_playoffPlayersPair[(i - 1) / 2 + 4].Second.RoundUserInfoData =
							_playoffStateSyncData.Pairs[i].Winner;
						_playoffPlayersPair[(i - 1) / 2 + 4].Second.CurrentMode =
							PlayoffSearchPlayerView.Mode.Full;
					}
				}
			}
		}

		/// <summary>
		/// For each decided pair, the winner keeps base color and the opponent turns gray. If that
		/// winner later appears in Losers, both turn gray; for example, the pair 0 winner who then
		/// loses in pair 4 grays out pair 0 entirely.
		/// </summary>
		private void UpdateLoserPlayersView()
		{
			// Loops over every server pair, so _playoffPlayersPair must have at least as many
			// entries as Pairs.
			for (int i = 0; i < _playoffStateSyncData.Pairs.Length; i++)
			{
				if (_playoffStateSyncData.Pairs[i].Winner != null)
				{
					if (_playoffStateSyncData.Pairs[i].Winner.PlayerId == _playoffPlayersPair[i].First.RoundUserInfoData.PlayerId)
					{
						_playoffPlayersPair[i].First.SetToBaseColor();
						_playoffPlayersPair[i].Second.SetToGrayscaleColor();
					}
					else
					{
						_playoffPlayersPair[i].First.SetToGrayscaleColor();
						_playoffPlayersPair[i].Second.SetToBaseColor();
					}

					foreach (string loserId in _playoffStateSyncData.Losers)
					{
						if (_playoffStateSyncData.Pairs[i].Winner.PlayerId == loserId)
						{
							_playoffPlayersPair[i].First.SetToGrayscaleColor();
							_playoffPlayersPair[i].Second.SetToGrayscaleColor();
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Resets every bracket view to Empty and base color; grayscale and names from the last
		/// playoff would otherwise remain.
		/// </summary>
		private void ClearPlayers()
		{
			foreach (PlayersPairView playersPairView in _playoffPlayersPair)
			{
				playersPairView.First.CurrentMode = PlayoffSearchPlayerView.Mode.Empty;
				playersPairView.First.SetToBaseColor();
				playersPairView.Second.CurrentMode = PlayoffSearchPlayerView.Mode.Empty;
				playersPairView.Second.SetToBaseColor();
			}
		}

		/// <summary>
		/// Shows the prize total at once, waits 1.5 s, shows the central panel over 1 s, waits that
		/// 1 s, then fires FondIsReady. It needs _receivedGameDescription, which
		/// OnStartSearchPlayers sets.
		/// </summary>
		private IEnumerator ShowFondAndCentralPanelCoroutine()
		{
			_resultPrizeController.ShowPrizeWithoutAnim(_receivedGameDescription.PrizeTotalHard);
			yield return new WaitForSeconds(TIME_BEFORE_SHOW_CENTRAL_PANEL);
			_centralUserShowHide.Show(TIME_SHOW_CENTRAL_PANEL);
			yield return new WaitForSeconds(TIME_SHOW_CENTRAL_PANEL);
			_sm.Fire(SearchScreenTrigger.FondIsReady);
		}

		private void ShowSearchAnimation(int maxPlayersCount)
		{
			for (int i = 0; i < maxPlayersCount; i++)
			{
				_startSearchPlayers[i].CurrentMode = PlayoffSearchPlayerView.Mode.Search;
			}
		}

		/// <summary>
		/// Updates the data and bracket in whatever state the machine is in, without firing
		/// triggers. A decided final only marks the winner and shows the prize without animation or
		/// the share button.
		/// </summary>
		private void OnPlayoffStateSync(object sender, PlayoffStateSyncArgs e)
		{
			if (!_gameController.LastSelectedArena.IsPlayoffGameMode)
			{
				return;
			}

			_playoffStateSyncData = e.PlayoffStateSync;
			UpdatePlayoffPlayersView();

			if (_playoffStateSyncData.PlayoffResult != null && _playoffStateSyncData.PlayoffResult.Winner != null)
			{
				if (_playoffStateSyncData.PlayoffResult.Winner.PlayerId ==
				    _playoffPlayersPair[_playoffPlayersPair.Length - 1].First.RoundUserInfoData.PlayerId)
				{
					_playoffPlayersPair[_playoffPlayersPair.Length - 1].First.IsWinner = true;
				}
				else
				{
					_playoffPlayersPair[_playoffPlayersPair.Length - 1].Second.IsWinner = true;
				}

				_resultPrizeController.ShowPrizeWithoutAnim(_playoffStateSyncData.PlayoffResult.Hard);
				_backButtonService.Register(this);
				IsBackButtonEnabled = true;
			}
		}

		/// <summary>
		/// Ends the waiting indicator and stores the game description, whose Id becomes the game id
		/// later passed to StartGame.
		/// </summary>
		private void OnStartSearchPlayers(object sender, GameStartingArgs args)
		{
			if (!_gameController.LastSelectedArena.IsPlayoffGameMode)
			{
				return;
			}

			_longOperationService.FinishLongOperation(LongOperationType.PrivateGame);
			_receivedGameDescription = args.GameDescription;
			_gameProcessController.LastGameId = args.GameDescription.Id;
		}

		private void OnGamePlayerConnected(object sender, PlayerConnectedArgs args)
		{
			if (!_gameController.LastSelectedArena.IsPlayoffGameMode)
			{
				return;
			}

			// The current user's own connection is already shown in the bracket and is not
			// counted.
			if (args.PlayerInfo.PlayerId.Equals(_currentUserInfo.PlayerId))
			{
				return;
			}

			_currentUsersAmount++;

			// Takes the first slot still searching. When none is free, the count still rises but
			// no view changes.
			PlayoffSearchPlayerView player =
				_startSearchPlayers.FirstOrDefault(p => p.CurrentMode == PlayoffSearchPlayerView.Mode.Search);

			if (player != null)
			{
				player.GamePlayerInfoData = new GamePlayerInfo
				{
					AvatarUrl = args.PlayerInfo.AvatarUrl,
					PlayerId = args.PlayerInfo.PlayerId,
					Nickname = args.PlayerInfo.Nickname,
					BetSoft = _gameController.LastSelectedArena.Info.PriceHC
				};
				player.CurrentMode = PlayoffSearchPlayerView.Mode.Short;
				player.PlayFindUserSound();
			}

			UpdateTimerAndBackButtonState();
		}

		private void OnGameStarting(object sender, EventArgs eventArgs)
		{
			if (!_gameController.LastSelectedArena.IsPlayoffGameMode)
			{
				return;
			}

			// A server start ends the fund display early. The coroutine's own FondIsReady later
			// finds Init, which does not permit it, and is dropped.
			_sm.Fire(SearchScreenTrigger.FondIsReady);
		}

		/// <summary>
		/// Answers a LeaveRoom request: the button becomes clickable again and the server's verdict
		/// either cancels or shows the rejection dialog. The field is set directly, so the back
		/// button helper visibility is left as it was.
		/// </summary>
		private void OnAckLeaveRoom(object sender, LeaveRoomAckArgs e)
		{
			if (!_gameController.LastSelectedArena.IsPlayoffGameMode)
			{
				return;
			}

			_backButton.interactable = true;
			_isBackButtonEnabled = e.LeaveRoomAck.Allowed;
			HandleBackButton(_isBackButtonEnabled);
		}

		private void OnPlayerLeftRoom(object sender, PlayerLeftRoomArgs e)
		{
			if (!_gameController.LastSelectedArena.IsPlayoffGameMode)
			{
				return;
			}

			// Only opponents shown in a search slot are handled; unknown players are ignored.
			PlayoffSearchPlayerView player = _startSearchPlayers.FirstOrDefault(
				p => p.GamePlayerInfoData != null
				     && string.Equals(p.GamePlayerInfoData.PlayerId, e.LeftPlayerInfo.PlayerId));
			if (player == null)
			{
				return;
			}
			_currentUsersAmount--;

			// Clamped so a leave without a counted connection cannot push the count below zero.
			if (_currentUsersAmount < 0)
			{
				_currentUsersAmount = 0;
			}

			player.CurrentMode = PlayoffSearchPlayerView.Mode.Search;

			UpdateTimerAndBackButtonState();
		}

		/// <summary>
		/// Moves Searching or RestoringSearch into MakeFond; in other states the trigger is
		/// dropped.
		/// </summary>
		private void OnStopSearching(object sender, SearchFinishedArgs e)
		{
			if (!_gameController.LastSelectedArena.IsPlayoffGameMode)
			{
				return;
			}

			_sm.Fire(SearchScreenTrigger.SearchFinished);
		}

		/// <summary>
		/// Leaving is blocked once enough players are present. For example, with MinPlayersCount 4
		/// and 3 opponents, 3 + 1 &gt;= 4, so the back button is disabled.
		/// </summary>
		private void UpdateTimerAndBackButtonState()
		{
			bool canStartGame = _currentUsersAmount + 1 >= _receivedGameDescription.MinPlayersCount;

			IsBackButtonEnabled = !canStartGame;
		}

		private void HandleBackButton(bool leavingAllowed)
		{
			// FinishPlayoffCycle applies in the playoff states and SearchCanceled in the search
			// states; whichever the current state does not permit is dropped.
			if (leavingAllowed)
			{
				_sm.Fire(SearchScreenTrigger.FinishPlayoffCycle);
				_sm.Fire(SearchScreenTrigger.SearchCanceled);
			}
			else
			{
				_dialogManager.Show(Dialog.LobbyReturningRejected, null);
			}
		}

		/// <summary>
		/// Keeps the flag, the button's interactable state and the helper's visibility in step.
		/// </summary>
		private bool IsBackButtonEnabled
		{
			get { return _isBackButtonEnabled; }
			set
			{
				_isBackButtonEnabled = value;
				_backButton.interactable = value;
				_backButtonHelper.IsShown = value;
			}
		}

		/// <summary>
		/// When disabled, the press only shows the rejection dialog. Otherwise the screen asks the
		/// server to leave the current search room, or failing that the playoff game, and disables
		/// the button until OnAckLeaveRoom answers. With neither available, it cancels locally.
		/// </summary>
		public void OnBackButtonPressed()
		{
			if (!IsBackButtonEnabled)
			{
				HandleBackButton(false);
				return;
			}

			if (_receivedGameDescription != null)
			{
				_backButton.interactable = false;
				_searchScreenDataProvider.LeaveRoom(_receivedGameDescription.Id,
					_receivedGameDescription.ArenaId);
			}
			else if (_playoffStateSyncData != null)
			{
				_backButton.interactable = false;
				_searchScreenDataProvider.LeaveRoom(_playoffStateSyncData.GameId,
					_playoffStateSyncData.ArenaId);
			}
			else
			{
				_sm.Fire(SearchScreenTrigger.FinishPlayoffCycle);
				_sm.Fire(SearchScreenTrigger.SearchCanceled);
			}
		}

		private void ShareResults()
		{
			// Shares a screenshot with empty strings for both text arguments.
			_nativeSharingService.ShareScreenshot("", "");
		}
	}
}
