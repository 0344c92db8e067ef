/*
 * Drives the post-game results screen. Show starts a coroutine that fills the podium views by
 * rank, then waits for the user panel and the prize hand-out. It then either starts the revenge
 * countdown or ends the game cycle at once. Sync events supply the game and arena ids, which
 * leaving the room and repeating need. Restart events from other players mark their views ready or
 * gone. The back button, the timer running out and a chosen repeat all hide the screen. Only back
 * and timeout end the cycle.
 */
using System;
using System.Collections;
using System.Linq;
using Assets.Scripts.BackButton;
using Assets.Scripts.Domain.Extensions;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.Scenes.MainGame;
using Assets.Scripts.Services;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Scenes.Results
{
	public class GameResultController : MonoBehaviour, IBackButtonHandler
	{
		[SerializeField] private ShowHideAnimationHelper _gameViewAnimationHelper;
		[SerializeField] private ShowHideAnimationHelper _bottomPanelAnimation;
		[SerializeField] private ShowHideAnimationHelper _chatPanelAnimation;
		[SerializeField] private ShowHideAnimationHelper _repeatHelper;
		[SerializeField] private GameResultPrizeController _gameResultPrizeController;

		[SerializeField] private TextMeshProUGUI _repeatTimerText;
		[SerializeField] private GameResultPlayerView[] _playerViews;

		[SerializeField] private AudioSource _resultsSfx;

		[SerializeField] private SimpleTimerController _timerController;

		[SerializeField] private Button _backButton;
		[SerializeField] private Button _repeatButton;
		[SerializeField] private Button _shareButton;


		private string _gameId;
		private string _arenaId;
		/// <summary>
		/// Guards against ending the same cycle twice; Show clears it, and FinishGameCycle sets it.
		/// </summary>
		private bool _gameCycleFinished;

		private IBackButtonService _backButtonService;
		private IGameController _gameController;
		private IGameStateSyncProvider _syncProvider;
		private IRepeatGameProvider _repeatGameProvider;
		private ISearchScreenDataProvider _searchScreenDataProvider;
		private INativeSharingService _nativeSharingService;
		private ScreenManager _screenManager;

		#region IBackButtonHandler impl
		public string BackButtonHandlerId { get { return "game_result"; } }
		#endregion

		#region Zenject inject set up
		[Inject]
		private void Init(
			IBackButtonService backButtonService,
			IGameController gameController,
			IGameStateSyncProvider syncProvider,
			IRepeatGameProvider repeatGameProvider,
			ISearchScreenDataProvider searchScreenDataProvider,
			INativeSharingService nativeSharingService,
			ScreenManager screenManager)
		{
			_nativeSharingService = nativeSharingService;
			_searchScreenDataProvider = searchScreenDataProvider;
			_repeatGameProvider = repeatGameProvider;
			_syncProvider = syncProvider;
			_gameController = gameController;
			_backButtonService = backButtonService;
			_screenManager = screenManager;
			_repeatGameProvider.PlayerReadyToRestart += OnPlayerReadyToRestart;
			_repeatGameProvider.PlayerCanceledRestart += OnPlayerCanceledRestart;
			// Both full syncs and restores keep the latest game and arena ids, so later calls use
			// whichever arrived last.
			_syncProvider.GameStateSync            += OnGameStateReceived;
			_syncProvider.GameProcessRestoring     += OnGameStateReceived;
			_gameController.RepeatGameSelected     += OnRepeatGameSelected;

			_backButton.onClick.AddListener(OnBackButtonPressed);
			_repeatButton.onClick.AddListener(Repeat);

			_shareButton.onClick.AddListener(ShareResults);
		}
		#endregion

		private void OnDestroy()
		{
			_timerController.Stopped               -= OnTimerStopped;
			_repeatGameProvider.PlayerReadyToRestart -= OnPlayerReadyToRestart;
			_repeatGameProvider.PlayerCanceledRestart -= OnPlayerCanceledRestart;
			_syncProvider.GameStateSync            -= OnGameStateReceived;
			_syncProvider.GameProcessRestoring     -= OnGameStateReceived;
			_gameController.RepeatGameSelected     -= OnRepeatGameSelected;
			_shareButton.onClick.RemoveListener(ShareResults);
		}

		/// <summary>
		/// Starting a repeat hides the screen and releases the back button, but it does not end the
		/// cycle or leave the room.
		/// </summary>
		private void OnRepeatGameSelected(object sender, StartingGameArgs e)
		{
			_backButtonService.UnRegister(this);
			Hide();
		}

		private void OnGameStateReceived(object sender, GameStateReceivedArgs args)
		{
			_gameId = args.State.GameId;
			_arenaId = args.State.ArenaId;
		}

		public void Show(GameTimeLineDetector state)
		{
			if(_resultsSfx != null)
				_resultsSfx.Play();
			// Reset before the coroutine so this showing can end the cycle once.
			_gameCycleFinished = false;
			StartCoroutine(ShowView(state));
		}

		private void OnTimerStopped(object sender, EventArgs e)
		{
			// Unsubscribing first means a later restart of the timer needs a fresh subscription
			// from ShowView.
			_timerController.Stopped -= OnTimerStopped;
			FinishGameCycle();
			_repeatHelper.Hide();
			_chatPanelAnimation.Hide();
		}

		/// <summary>
		/// Leaving the room runs on every call, while the game controller hears of the finish only
		/// once per Show.
		/// </summary>
		private void FinishGameCycle()
		{
			_searchScreenDataProvider.LeaveRoom(_gameId, _arenaId);
			if (!_gameCycleFinished)
			{
				_gameController.FinishGameCycle();
			}

			_gameCycleFinished = true;
		}

		private IEnumerator ShowView(GameTimeLineDetector state)
		{
			// Registered here and released by the back button or a repeat.
			_backButtonService.Register(this);

			_repeatTimerText.enabled = false;

			float receivedTime = Time.time;

			// Players are sorted by their rank's sort id, so the first view gets the best rank.
			// Views beyond the player count are hidden and cleared. For example, 3 players and 4
			// views leave the fourth hidden with null data.
			var orderedPlayers = state.GameResult.PlayerResults.OrderBy( p => p.Rank.GetSortId()).ToArray();

			for(int i = 0; i < _playerViews.Length; i++)
			{
				bool visible = i < orderedPlayers.Length;
				_playerViews[i].gameObject.SetActive(visible);
				if(visible)
					_playerViews[i].Data = orderedPlayers[i];
				else
					_playerViews[i].Data = null;
			}

			yield return ShowUsers();

			// Only views holding data are rewarded. The filter is lazy, so it is evaluated when
			// the prize controller walks it.
			var winnerPlayers = _playerViews.Where(p => p.Data != null);
			yield return _gameResultPrizeController.ShowRewarding(winnerPlayers, state.GameResult.PrizeTotalSoft);

			_bottomPanelAnimation.Show();

			// receivedTime was taken before the first yield, so elapsed covers the one-second user
			// panel wait and the whole prize animation.
			float elapsed = Time.time - receivedTime;

			float currentStateElapsed = state.CurrentStateTime + elapsed;
			// Worked case: timeout 15, state already 4 s old, 3 s spent animating, gives 7 s
			// elapsed and 8 s left. The timer then starts at 15 with 7 s already gone.
			float timeLeft            = state.GameResult.ClientRevengeTimeout - currentStateElapsed;
			// A second or less is too short for a countdown, so the cycle is finished at once.
			if(timeLeft > 1)
			{
				Debug.LogFormat("elapsed from receiving = {0}, total state elapsed = {1}, remainig = {2}, currentstateTime = {3}", 
				                elapsed, currentStateElapsed, timeLeft, state.CurrentStateTime);
				
				// have time already to show remaning time
				_repeatHelper.Show();

				_timerController.Stopped += OnTimerStopped;
				_timerController.StartTimer(state.GameResult.ClientRevengeTimeout, currentStateElapsed);
			}
			else
			{
				// With too little time left, there is no countdown and the repeat panel never
				// shows.
				FinishGameCycle();
			}

		}
		private const float TIME_STILL_SHOW_FOND_IN_BOTTOM  = 1f;
		private IEnumerator ShowUsers()
		{
			_gameViewAnimationHelper.Show();
			yield return new WaitForSeconds(TIME_STILL_SHOW_FOND_IN_BOTTOM);
		}

		private void Hide()
		{
			if(_timerController != null)
			{
				// Unsubscribing before Stop keeps any Stopped event raised by Stop from running
				// OnTimerStopped and ending the cycle.
				_timerController.Stopped -= OnTimerStopped;
				_timerController.Stop();
			}

			_gameViewAnimationHelper.Hide();
			_bottomPanelAnimation.Hide();
			_chatPanelAnimation.Hide();

			// Clearing the ready flags puts the ranks and result panels back for the next showing.
			foreach(var playerView in _playerViews)
				playerView.ReadyToRepeat = false;
		}

		public void OnBackButtonPressed()
		{
			Hide();
			// Hide runs first so the timer cannot end the cycle a second time. The lobby is
			// activated only after the room is left.
			FinishGameCycle();
			_backButtonService.UnRegister(this);
			_gameController.ActivateLobby();
			_screenManager.Show(GameScreen.Lobby);
		}

		private void Repeat()
		{
			// The repeat request carries every player still shown, including those who later
			// declined, since their data stays set.
			var players = _playerViews.Where(v => v.Data != null).Select(v => v.Data.PlayerInfo).ToArray();
			_gameController.RepeatGame(_arenaId, _gameId, players);
		}

		private void ShareResults()
		{
			_nativeSharingService.ShareScreenshot("", "");
		}
		
		private void OnPlayerReadyToRestart(object sender, PlayerRestartArgs e)
		{
			// Players are matched by id among filled views only. An unknown id is logged and
			// ignored.
			var playerView = _playerViews.FirstOrDefault(p => p.Data != null && p.Data.PlayerInfo.PlayerId == e.PlayerId);
			if (playerView == null)
			{
				Debug.LogWarningFormat("Received player want restart, but player '{0}' not found", e.PlayerId);
				return;
			}

			playerView.ReadyToRepeat = true;
		}	
		
		private void OnPlayerCanceledRestart(object sender, PlayerRestartArgs e)
		{
			var playerView = _playerViews.FirstOrDefault(p => p.Data != null && p.Data.PlayerInfo.PlayerId == e.PlayerId);
			if (playerView == null)
			{
				Debug.LogWarningFormat("Received player canceled restart, but player '{0}' not found", e.PlayerId);
				return;
			}

			// The view shows a chat message first and switches to its empty panel only when that
			// message completes.
			playerView.LeaveRoom();
		}
	}
}
