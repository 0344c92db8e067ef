/*
 * Turns gameplay, purchase and video events into achievement progress by forwarding each one to
 * AchievementsService. The constructor subscribes to seven event sources and Dispose removes the
 * same seven handlers, so the tracker keeps reporting until it is disposed. Game-state syncs are
 * filtered down to state changes. Entering the result state counts the finished game and then
 * requests statistics once; the single reply reports intelligence and the current win streak. Each
 * remaining handler maps one event to one achievement call.
 */
using System;
using Assets.Scripts.Analytics;
using Assets.Scripts.Domain.Dto;
using Assets.Scripts.Localization;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Network.DataProviders.PowerupsProviders;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.Scenes.MainGame;
using Assets.Scripts.Services;

namespace Achievements
{
    public class AchievementsTracker : IDisposable
    {
        /// <summary>
        /// Last state seen in a sync. It is null until the first sync, so the first sync always
        /// counts as a change.
        /// </summary>
        private ClientGameState? _lastGameState;
        
        private readonly IGameController _gameController;
        private readonly AchievementsService _achievementsService;
        private readonly IAuthService _authService;
        private readonly IGameStateSyncProvider _gameStateProvider;
        private readonly IStatisticDataProvider _statisticDataProvider;
        private readonly ILocalizationService _localizationService;
        private readonly IGameEventHandler _gameEventHandler;
        private readonly IShowOpponentWordProvider _showOpponentWordProvider;
        private readonly IHelpEventHandler _helpEventHandler;
        private readonly ITimeIncreaseEventHandler _timeIncreaseEventHandler;
        private readonly IRewardedVideoService _rewardedVideoService;
        private readonly IResourceOwnershipService _resourceOwnershipService;

        public AchievementsTracker(
            IGameController gameController,
            AchievementsService achievementsService,
            IAuthService authService,
            IGameStateSyncProvider gameStateProvider,
            IStatisticDataProvider statisticDataProvider,
            ILocalizationService localizationService,
            IGameEventHandler gameEventHandler,
            IShowOpponentWordProvider showOpponentWordProvider,
            IHelpEventHandler helpEventHandler,
            ITimeIncreaseEventHandler timeIncreaseEventHandler,
            IRewardedVideoService rewardedVideoService,
            IResourceOwnershipService resourceOwnershipService)
        {
            _gameController = gameController;
            _achievementsService = achievementsService;
            _authService = authService;
            _gameStateProvider = gameStateProvider;
            _statisticDataProvider = statisticDataProvider;
            _localizationService = localizationService;
            _gameEventHandler = gameEventHandler;
            _showOpponentWordProvider = showOpponentWordProvider;
            _helpEventHandler = helpEventHandler;
            _timeIncreaseEventHandler = timeIncreaseEventHandler;
            _rewardedVideoService = rewardedVideoService;
            _resourceOwnershipService = resourceOwnershipService;

            // Subscribing in the constructor means events count as soon as the tracker is built;
            // each subscription has a matching removal in Dispose.
            _gameStateProvider.GameStateSync += OnGameStateReceived;
            _gameEventHandler.PlayerScoreChanged += OnPlayerScoreChanged;
            _showOpponentWordProvider.ShowWordsActivated += OnShowWordsActivated;
            _helpEventHandler.HelpWordActivated += OnHelpWordActivated;
            _timeIncreaseEventHandler.TimeIncreased += OnTimeIncreased;
            _rewardedVideoService.VideoFinished += OnVideoFinished;
            _resourceOwnershipService.ResourceBought += OnResourceBought;
        }
      
        public void Dispose()
        {
            _gameStateProvider.GameStateSync -= OnGameStateReceived;
            _gameEventHandler.PlayerScoreChanged -= OnPlayerScoreChanged;
            _showOpponentWordProvider.ShowWordsActivated -= OnShowWordsActivated;
            _helpEventHandler.HelpWordActivated -= OnHelpWordActivated;
            _timeIncreaseEventHandler.TimeIncreased -= OnTimeIncreased;
            _rewardedVideoService.VideoFinished -= OnVideoFinished;
            _resourceOwnershipService.ResourceBought -= OnResourceBought;
        }

        
        private void OnGameStateReceived(object sender, GameStateReceivedArgs e)
        {
            // Repeated syncs of an unchanged state return here, so one game result is not counted
            // twice.
            if (_lastGameState == e.GameState.CurrentState)
            {
                return;
            }

            if (e.GameState.CurrentState == ClientGameState.GameResult)
            {
                // Example: syncs in states X, GameResult, GameResult call this once, because the
                // second GameResult equals _lastGameState.
                CheckGameResult(e.State);

                // The handler is attached before the request so a reply raised during GetStatistic
                // is still caught; OnStatisticReceived detaches it again, making it a one-shot
                // listener.
                _statisticDataProvider.StatisticReceived += OnStatisticReceived;
                _statisticDataProvider.GetStatistic(_localizationService.GetUserDictionary());
            }

            // Updated for every changed state, not only GameResult, so leaving and re-entering the
            // result state counts another game.
            _lastGameState = e.GameState.CurrentState;
        }

        private void OnStatisticReceived(object sender, StatisticDataReceivedArgs e)
        {
            // Detaching first keeps later StatisticReceived events from reaching this handler
            // until the next game result attaches it again.
            _statisticDataProvider.StatisticReceived -= OnStatisticReceived;
            _achievementsService.ReportIntelligence(e.Statistic.IntelligenceTotal);
            _achievementsService.UpdateWinningStreakAchievements(e.Statistic.WinInARowCurrent);
        }

        private void CheckGameResult(GameStateSyncDto state)
        {
            _achievementsService.IncrementGamesPlayedAchievements();
            // The player's prize is looked up by auth token. A game counts as won only when the
            // soft prize exceeds the soft bet: with a bet of 100, a prize of 150 is a win and a
            // prize of exactly 100 is not.
            if (state.GameResult.GetPlayerPrizeMoney(_authService.Token).TotalSoft > state.BetSoft)
            {
                _achievementsService.IncrementGamesWonAchievements();
            }

            // Private-arena games are counted in addition to the played and won counts above, not
            // instead of them.
            if (_gameController.LastSelectedArena.PrivateArena)
            {
                _achievementsService.IncrementPrivateGamesPlayedAchievements();
            }
        }

        private void OnPlayerScoreChanged(object sender, PlayerScoreChangedArgs e)
        {
            // Only words of 3, 7 or 8 letters progress achievements, and any other length matches
            // no case. Eight-letter words unlock an achievement rather than increment one.
            switch (e.SubmitedWord.Word.Length)
            {
                case 3:
                    _achievementsService.IncrementThreeLetterAchievements();
                    break;
                case 7:
                    _achievementsService.IncrementSevenLetterAchievements();
                    break;
                case 8:
                    _achievementsService.UnlockEightLetterAchievements();
                    break;
            }
        }
        
        private void OnShowWordsActivated(object sender, ShowWordsActivatedArgs e)
        {
            _achievementsService.UnlockUseSpyAchievements();
        }

        private void OnHelpWordActivated(object sender, HelpWordArgs e)
        {
            _achievementsService.IncrementUseHintAchievements();
        }

        private void OnTimeIncreased(object sender, TimeIncreasedArgs e)
        {
            _achievementsService.IncrementUseTimeAchievements();
        }

        private void OnVideoFinished(object sender, VideoFinishedEventArgs e)
        {
            // The event is also raised for videos that ended without finishing, and those are not
            // counted.
            if (e.IsFinished)
            {
                _achievementsService.IncrementVideoWatchedAchievements();
            }
        }
        
        private void OnResourceBought(object sender, ResourceBoughtArgs e)
        {
            _achievementsService.IncrementTileBoughtAchievements();
        }
    }
}
