/*
 * Works out where a game is on its timeline from a server sync snapshot: the current phase, the
 * round, and the time already spent in that phase. It also offers score lookups for players. The
 * constructor walks the rounds in order, adding each phase length to a running total until the
 * total passes the elapsed game time. Any time past the last round counts as the game result
 * phase.
 */
using System;
using System.Linq;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto;

namespace Assets.Scripts.Scenes.MainGame
{
    public class GameTimeLineDetector
    {
        public GameStateSyncDto SyncState { get; private set; }
        public RoundDescription CurrentRound { get; private set; }
        
        public float CurrentStateTime { get; private set; }
        public ClientGameState CurrentState { get; private set; }
        public int CurrentRoundNum { get; private set; }
        public RoundResultDto RoundResult { get; private set; }
        public float ElapsedGameTime { get; set; }
        public string GameId { get; private set; }
        public int TotalRounds { get; private set; }
        public string ArenaId { get; private set; }
        public SubmitedWord[] CurrentWords { get; private set; }

        public GameResult GameResult { get; private set; }

        public bool InRevenge { get; private set; }

        /// <summary>
        /// Fixed length of the finalization at the end of each round. It is subtracted from the
        /// round phase, so the round and its finalization together last TimeSec.
        /// </summary>
        public float RoundFinalizationTimeSec { get { return 1f; } }

        /// <summary>
        /// Sums the player's word scores in the latest round result and returns 0 when there are no
        /// results yet. First throws if the player is absent from that result.
        /// </summary>
        public int GetTotalScore(string userId)
        {
            RoundResultDto lastResult = SyncState.RoundResults.LastOrDefault();
            if (lastResult == null)
            {
                return 0;
            }
            
            return lastResult.PlayerStates.First(p => string.Equals(p.Player.PlayerId, userId)).WordStats.Sum(ws => ws.Score);
        }
        
        public int GetCurrentScore(string userId)
        {
            SubmitedWord word = GetCurrentWord(userId);
            // A player with no submitted word, or a game with no current round, scores 0.
            return word?.CurrentScore ?? 0;
        }

        private SubmitedWord GetCurrentWord(string userId)
        {
            if (CurrentRound == null || CurrentWords == null) return null;
            return CurrentWords.FirstOrDefault(w => string.Equals(w.PlayerId, userId));
        }
        
        public RoundPart? GetCurrentScoreRoundPart(string userId)
        {
            SubmitedWord word = GetCurrentWord(userId);
            return word?.RoundPart;
        }

        public GameTimeLineDetector(GameStateSyncDto gameState)
        {
            SyncState = gameState;
            CurrentWords = gameState.CurrentWords ?? new SubmitedWord[0];
            GameId = gameState.GameId;
            ArenaId = gameState.ArenaId;
            TotalRounds = gameState.TotalRounds;
            ElapsedGameTime = gameState.TotalGameTimeSec;
            
            CurrentState = ClientGameState.Init;
            // Init with round -1 is what callers see when the snapshot has no rounds.
            CurrentRoundNum = -1;

            if (gameState.Rounds == null || gameState.Rounds.Length == 0)
            {
                return;
            }

            float elapsedTime = gameState.TotalGameTimeSec;

            float stateTimeSum = 0f;
            float roundTimeSum = 0f;

            // Each round adds four phases: pre-round, round minus finalization, finalization and
            // result screen. For example, with PreRoundTime 3, TimeSec 60 and 40 seconds elapsed,
            // the total becomes 3 and then 62, giving Round with CurrentStateTime 40 - 3 = 37.
            foreach (var round in gameState.Rounds)
            {
                // The pre-increment moves the counter from -1 to 0 for the first round, so
                // CurrentRoundNum always matches the round being tested.
                CurrentRound = gameState.Rounds[++CurrentRoundNum];
                roundTimeSum += CurrentRound.PreRoundTime;
                
                if (elapsedTime < roundTimeSum)
                {
                    CurrentState = ClientGameState.PreRound;
                    CurrentStateTime = elapsedTime - stateTimeSum;
                    return;
                }
                
                stateTimeSum = roundTimeSum;
                
                float roundTime = round.TimeSec - RoundFinalizationTimeSec;
                roundTimeSum += roundTime;

                if (elapsedTime < roundTimeSum)
                {
                    CurrentState = ClientGameState.Round;
                    CurrentStateTime = elapsedTime - stateTimeSum;
                    return;
                }

                stateTimeSum = roundTimeSum;
                roundTimeSum += RoundFinalizationTimeSec;
                
                if (elapsedTime < roundTimeSum)
                {
                    CurrentState = ClientGameState.RoundFinalization;
                    CurrentStateTime = elapsedTime - stateTimeSum;
                    return;
                }

                // RoundResults is indexed by round number, so every round passed beyond its
                // finalization needs a matching entry.
                RoundResult = gameState.RoundResults[CurrentRoundNum];
                stateTimeSum = roundTimeSum;
                roundTimeSum += RoundResult.ResultScreenTimeout;

                if (elapsedTime < roundTimeSum)
                {
                    CurrentState = ClientGameState.PostRound;
                    CurrentStateTime = elapsedTime - stateTimeSum;
                    return;
                }

                stateTimeSum = roundTimeSum;
            }
                    
            CurrentState = ClientGameState.GameResult;
            GameResult = gameState.GameResult;

            // Without a GameResult the state is still GameResult, but InRevenge stays false and
            // CurrentStateTime stays 0.
            if (GameResult != null)
            {
                roundTimeSum += GameResult.ClientRevengeTimeout;
                InRevenge = elapsedTime < roundTimeSum;
                CurrentStateTime = elapsedTime - stateTimeSum;
            }
        }
        
        public override string ToString()
        {
            return $"Game State = {CurrentState}, GameTime = {ElapsedGameTime:F}, StateTime = {CurrentStateTime:F}";
        }
    }
}
