/*
 * Drives the lobby screens with a Stateless state machine that moves between choosing a game mode,
 * choosing an arena and waiting for an opponent, and shows or hides the matching views on entry
 * and exit. Input comes from the PVP and back buttons, the device back button and game-controller
 * events, and each handler only fires a trigger, so the allowed moves are defined in
 * ConfigureStateMachine. Zenject calls Init to hand over services and subscribe, Awake builds the
 * machine, and OnDestroy undoes the subscriptions.
 */
using Stateless;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Zenject;
using Assets.Scripts.Achievements;
using Assets.Scripts.BackButton;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.Scenes.MainGame;
using Assets.Scripts.UI;

namespace Assets.Scripts.Scenes.Lobby
{
	public class LobbyController : MonoBehaviour, IBackButtonHandler
	{
		[SerializeField] private ShowHideAnimationHelper _gameViewAnimator;
		[SerializeField] private ShowHideAnimationHelper _cityViewAnimator;
		[SerializeField] private HorizontalScrollSnap _arenasScroller;
		[SerializeField] private PlayerAvatarView _avatar;
		[SerializeField] private Button _pvpButton;
		[SerializeField] private Button _backButton;

		private enum LobbyState
		{
			Inactive,
			SelectigGameMode,
			SelectingArena,
			SearchOpponent
		}

		private enum LobbyTrigger
		{
			ShowGames,
			GameSelected,
			CitySelected,
			SearchOpponentCanceled,
			GameStarted
		}

		#region Events

		/// <summary>
		/// Starts as an empty delegate so the entry actions can raise these events without a null
		/// check.
		/// </summary>
		public event Action SelectingGameModeScreenActivated = () => { };

		public event Action SelectingArenaScreenActivated = () => { };

		#endregion


		private StateMachine<LobbyState, LobbyTrigger> _sm;

		private IBackButtonService _backButtonService;
		private IGameController _gameController;
		private IGameProcessController _gameProcessController;
		private IAsyncUserInfoProvider _asyncUserInfoProvider;
		private IUserAchievementsService _userAchievementsService;
		private ILevelUpService _levelUpService;
		private IMoneyService _moneyService;
		private IResourceService _resourceService;

		private DialogManager _dialogManager;

		/// <summary>
		/// Set only in the OnTransitioned callback, so it reads Inactive, the enum's default, until
		/// the first transition.
		/// </summary>
		private LobbyState CurrentLobbyState { get; set; }

		#region IBackButtonHandler

		public string BackButtonHandlerId => "lobby";

		/// <summary>
		/// While inactive or searching, the device back button does nothing.
		/// </summary>
		public void OnBackButtonPressed()
		{
			switch (CurrentLobbyState)
			{
				case LobbyState.Inactive:
					break;
				case LobbyState.SelectigGameMode:
					_dialogManager.Show(Dialog.ExitGame, null);
					break;
				case LobbyState.SelectingArena:
					CancelGame();
					break;
				case LobbyState.SearchOpponent:
					break;
			}
		}

		#endregion

		#region Initialization

		[Inject]
		public void Init(IBackButtonService backButtonService,
			IGameController gameController,
			IGameProcessController gameProcessController,
			IAsyncUserInfoProvider asyncUserInfoProvider,
			IUserAchievementsService userAchievementsService,
			ILevelUpService levelUpService,
			IMoneyService moneyService,
			IResourceService resourceService,
			DialogManager dialogManager)
		{
			_gameProcessController = gameProcessController;
			_gameController = gameController;
			_backButtonService = backButtonService;
			_asyncUserInfoProvider = asyncUserInfoProvider;
			_userAchievementsService = userAchievementsService;
			_levelUpService = levelUpService;
			_moneyService = moneyService;
			_resourceService = resourceService;
			_dialogManager = dialogManager;

			// Every handler below calls _sm, which Awake creates, so none of these events may be
			// raised before Awake runs.
			_gameProcessController.GameProcessFinished += OnGameFinished;

			_userAchievementsService.AchievementsStateChanged +=
				OnAchievementsStateChanged;

			_asyncUserInfoProvider.Received += OnUserInfoReceived;

			_gameController.LoadingLobbyFirstTime += OnFirstTimeLobbyLoading;
			_gameController.ArenaSelectedToPlay += ArenaSelected;
			_gameController.SearchGameCanceled += OnSearchGameCanceled;
			_gameController.StartingGame += OnGameStarting;
			_gameController.RestoringGame += OnGameStarting;

			_pvpButton.onClick.AddListener(GamePVPSelected);
			_backButton.onClick.AddListener(CancelGame);

			_backButtonService.Register(this);
		}

		private void Awake()
		{
			ConfigureStateMachine();
		}

		private void OnDestroy()
		{
			// Removes exactly the subscriptions added in Init, so the services keep no handlers
			// pointing at this destroyed component.
			_gameProcessController.GameProcessFinished -= OnGameFinished;

			_userAchievementsService.AchievementsStateChanged -=
				OnAchievementsStateChanged;

			_asyncUserInfoProvider.Received -= OnUserInfoReceived;

			_gameController.LoadingLobbyFirstTime -= OnFirstTimeLobbyLoading;
			_gameController.ArenaSelectedToPlay -= ArenaSelected;
			_gameController.SearchGameCanceled -= OnSearchGameCanceled;
			_gameController.StartingGame -= OnGameStarting;
			_gameController.RestoringGame -= OnGameStarting;

			_pvpButton.onClick.RemoveListener(GamePVPSelected);
			_backButton.onClick.RemoveListener(CancelGame);

			_backButtonService.UnRegister(this);
		}

		private void ConfigureStateMachine()
		{
			_sm = new StateMachine<LobbyState, LobbyTrigger>(LobbyState.Inactive);

			_sm.OnTransitioned(transition =>
			{
				CurrentLobbyState = transition.Destination;
				Debug.LogFormat("LOBBY: TRANSITION FROM {0} TO {1} BY {2}", transition.Source, transition.Destination,
					transition.Trigger);
			});

			// With this handler set, a trigger the current state does not permit is logged instead
			// of throwing, so stray events such as a repeated PVP click are harmless.
			_sm.OnUnhandledTrigger(
				(state, trigger) => { Debug.LogFormat("LOBBY: UNHANDLED TRIGGER {0} FOR {1}", trigger, state); });

			// Inactive also accepts a search cancel, which opens mode selection just as a first
			// lobby load does.
			_sm.Configure(LobbyState.Inactive)
				.Permit(LobbyTrigger.ShowGames, LobbyState.SelectigGameMode)
				.Permit(LobbyTrigger.SearchOpponentCanceled, LobbyState.SelectigGameMode);

			// Leaving mode selection always hides the game view, so arena entry only has to show
			// the city view.
			_sm.Configure(LobbyState.SelectigGameMode)
				.OnEntry(() =>
				{
					_cityViewAnimator.Hide();
					_gameViewAnimator.Show();

					SelectingGameModeScreenActivated();
				})
				.OnExit(() => { _gameViewAnimator.Hide(); })
				.Permit(LobbyTrigger.GameSelected, LobbyState.SelectingArena);

			_sm.Configure(LobbyState.SelectingArena)
				.OnEntry(transition =>
				{
					_cityViewAnimator.Show();

					// Only a fresh arena choice scrolls the list; returning from a cancelled
					// search keeps the scroller where the player left it.
					if (transition.Source == LobbyState.SelectigGameMode)
					{
						SelectMaxAvailableArena();
					}

					SelectingArenaScreenActivated();
				})
				.Permit(LobbyTrigger.ShowGames, LobbyState.SelectigGameMode)
				.Permit(LobbyTrigger.CitySelected, LobbyState.SearchOpponent);

			// These rules cover the ways a search can end. A cancel returns to the arena
			// list. A finished game (GameStarted) goes to mode selection. A starting or restored
			// game (ShowGames) keeps the lobby in search until the game finishes.
			_sm.Configure(LobbyState.SearchOpponent)
				.OnEntry(() => { })
				.Permit(LobbyTrigger.SearchOpponentCanceled, LobbyState.SelectingArena)
				.Permit(LobbyTrigger.GameStarted, LobbyState.SelectigGameMode)
				.Ignore(LobbyTrigger.ShowGames);
		}

		#endregion

		/// <summary>
		/// Counts public arenas after the first, which is never checked and so is the fallback
		/// screen 0. The count stops at the first arena whose level is above the player's or whose
		/// soft price exceeds the balance. Example: at level 5 with 300 soft, B (level 2, price
		/// 100) gives i = 1, then C (price 500) stops the loop, so screen 1 is shown even if D
		/// would pass.
		/// </summary>
		private void SelectMaxAvailableArena()
		{
			var capital = _moneyService.Money.TotalSoft;
			var i = 0;
			foreach (var arena in _resourceService.AllArenas.Where(a => !a.PrivateArena).Skip(1))
			{
				if (arena.Info.Level > _levelUpService.CurrentLevel)
					break;
				if (arena.Info.PriceSC > capital)
					break;
				i++;
			}
			_arenasScroller.GoToScreen(i);
		}

		#region Event Handlers

		private void OnUserInfoReceived(object sender, UserInfoReceivedArgs e)
		{
			_avatar.Data = e.UserInfo;
		}

		private void OnAchievementsStateChanged(object sender,
			UserAchievementsStateChangedEventArgs e)
		{
			// Re-queries the service instead of reading the event arguments.
			_avatar.ShowBadge = _userAchievementsService.HasNewAchievements();
		}

		private void OnGameFinished(object sender, GameProcessFinishedArgs e)
		{
			// Handled only in SearchOpponent; other states just log it.
			_sm.Fire(LobbyTrigger.GameStarted);
		}

		private void OnSearchGameCanceled(object sender, EventArgs e)
		{
			// From SearchOpponent this returns to arena selection; from Inactive it opens mode
			// selection.
			_sm.Fire(LobbyTrigger.SearchOpponentCanceled);
		}

		private void OnFirstTimeLobbyLoading(object sender, EventArgs e)
		{
			_sm.Fire(LobbyTrigger.ShowGames);
		}

		/// <summary>
		/// Both StartingGame and RestoringGame use this handler. In SearchOpponent, ShowGames is
		/// ignored, so the lobby stays in search until the game finishes.
		/// </summary>
		private void OnGameStarting(object sender, StartingGameArgs e)
		{
			_sm.Fire(LobbyTrigger.ShowGames);
		}

		private void ArenaSelected(object sender, ArenaSelectedArgs e)
		{
			// Permitted only from SelectingArena.
			_sm.Fire(LobbyTrigger.CitySelected);
		}

		private void GamePVPSelected()
		{
			_sm.Fire(LobbyTrigger.GameSelected);
		}

		private void CancelGame()
		{
			// Shared by the on-screen and device back buttons: it leaves arena selection for mode
			// selection and is ignored during search.
			_sm.Fire(LobbyTrigger.ShowGames);
		}

		#endregion
	}
}
