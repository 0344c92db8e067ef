/*
 * Forwards gameplay progression to AnalyticsService by listening to tile selection, level-up and
 * game-state sync events that the constructor subscribes to. The state handler reacts only when
 * the client game state changes, remembered in _lastGameState. On entering PostRound it logs the
 * player's round place. On entering GameResult it logs the match place, a win, loss or draw
 * outcome, and one event per round in which the player found the round's word. The player is
 * identified by _authService.Token in every lookup.
 */
using System.Linq;
using Assets.Scripts.Domain.Dto;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.MainGame;

namespace Assets.Scripts.Analytics
{
    public class ProgressionEventTracker
    {
        private readonly AnalyticsService _analyticsService;
        private readonly IAuthService _authService;

        private readonly ITileOperationProvider _tileOperationProvider;
        private readonly ILevelUpService _levelUpService;
        private readonly IGameStateSyncProvider _gameStateProvider;

        /// <summary>
        /// The field is nullable so the first sync never matches it, because null compares unequal
        /// to any state, and that first state is always processed.
        /// </summary>
        private ClientGameState? _lastGameState;

        public ProgressionEventTracker(
            AnalyticsService analyticsService, 
            IAuthService authService,
            ITileOperationProvider tileOperationProvider, 
            ILevelUpService levelUpService,
            IGameStateSyncProvider gameStateProvider)
        {
            _analyticsService = analyticsService;
            _authService = authService;
            
            _tileOperationProvider = tileOperationProvider;
            _tileOperationProvider.TileSelected += OnTileSelected;
            
            _levelUpService = levelUpService;
            _levelUpService.NewLevelReached += OnNewLevelReached;

            _gameStateProvider = gameStateProvider;
            _gameStateProvider.GameStateSync += OnGameStateReceived;
        }

        private void OnTileSelected(object sender, TileSelectedArgs e)
        {
            // Null or empty tile ids, for example a deselection, produce no event.
            if (string.IsNullOrEmpty(e.TileId)) return;
            _analyticsService.TrackTileChanged(e.TileId);
        }

        private void OnNewLevelReached(object sender, NewLevelReachedArgs e)
        {
            _analyticsService.TrackLevelUp(e.NewLevel);
        }

        private void OnGameStateReceived(object sender, GameStateReceivedArgs e)
        {
            // Repeated syncs carrying the same state are skipped, so each result is logged once
            // per entry into PostRound or GameResult.
            if (_lastGameState == e.GameState.CurrentState) return;
            switch (e.GameState.CurrentState)
            {
                case ClientGameState.PostRound:
                    _analyticsService.TrackGameRoundResult(e.GameState.RoundResult.GetPlayerPlace(_authService.Token));
                    break;
                case ClientGameState.GameResult:
                    _analyticsService.TrackGameMatchResult(e.GameState.GameResult.GetPlayerPlace(_authService.Token));
                    // The outcome and guessed-word checks read from e.State, the sync DTO with
                    // bets and all round results, rather than from e.GameState.
                    CheckGameResult(e.State);
                    CheckMainWordGussed(e.State);
                    break;
            }
            _lastGameState = e.GameState.CurrentState;
        }

        private void CheckMainWordGussed(GameStateSyncDto state)
        {
            foreach (var round in state.RoundResults)
            {
                var playerWords = round.GetPlayerWords(_authService.Token);
                // The comparison ignores case (third argument true), and Any stops at the first
                // match, so a round counts at most once. A match where the word was found in two
                // of three rounds logs two events.
                if (playerWords.Any(w => string.Compare(w, round.Word, true) == 0))
                {
                    _analyticsService.TrackGameRoundWordGuessed();
                }
            }
        }

        private void CheckGameResult(GameStateSyncDto state)
        {
            var playerMoney = state.GameResult.GetPlayerPrizeMoney(_authService.Token);
            // The prize is compared with the soft bet. With a bet of 100, a prize of 250 is a win,
            // 100 is a draw and 0 is a loss.
            if (playerMoney.TotalSoft > state.BetSoft)
            {
                _analyticsService.TrackGameWon();
            }
            else if (playerMoney.TotalSoft < state.BetSoft)
            {
                _analyticsService.TrackGameLost();
            }
            else
            {
                _analyticsService.TrackGameDraw();
            }
        }
    }
}
