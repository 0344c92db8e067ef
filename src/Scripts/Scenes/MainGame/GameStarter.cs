/*
 * Turns each game state from the sync provider, whether a regular sync or a restore, into the
 * timeline components that should be running now. StartGame switches on the phase found by
 * GameTimeLineDetector, sets each component's duration and starts it part-way through, using the
 * time already spent in that phase. During the pre-round it also schedules a coroutine on
 * AsyncProcessor that starts the round when the countdown ends.
 */
using System;
using System.Collections;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.Scenes.MainGame.TimeLiners;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Scenes.MainGame
{
    public class GameStarter: IDisposable
    {
        private readonly IGameController _gameController;
        private readonly AsyncProcessor _asyncProcessor;
        private readonly IGameStateSyncProvider _syncProvider;
        
        private readonly ITimeLineComponent _preRound;
        private readonly ITimeLineComponent _roundHandler;
        private readonly ITimeLineComponent _roundResultHandler;
        private readonly ITimeLineComponent _gameResultHandler;
        private readonly ITimeLineComponent _playoffResultHandler;

        public GameStarter(IGameController gameController, AsyncProcessor asyncProcessor, IGameStateSyncProvider syncProvider, PreRoundHandler preRound, RoundHandler roundHandler, RoundResultHandler roundResultHandler, GameResultHandler gameResultHandler, PlayoffResultHandler playoffResultHandler)
        {
            _gameController = gameController;
            _asyncProcessor = asyncProcessor;
            _syncProvider = syncProvider;
            _gameResultHandler = gameResultHandler;

            _roundResultHandler = roundResultHandler;
            _preRound = preRound;
            _roundHandler = roundHandler;
            _playoffResultHandler = playoffResultHandler;
            
            // Syncs and restores share one handler, so a restored game resumes along the same path
            // as a live one.
            _syncProvider.GameStateSync += OnGameStateReceived;
            _syncProvider.GameProcessRestoring += OnGameStateReceived;
        }

        public void Dispose()
        {
            _syncProvider.GameProcessRestoring -= OnGameStateReceived;
            _syncProvider.GameStateSync -= OnGameStateReceived;
        }

        private void OnGameStateReceived(object sender, GameStateReceivedArgs e)
        {
            StartGame(e.GameState, e.State);
        }

        public void StartGame(GameTimeLineDetector gameState, Assets.Scripts.Domain.Dto.GameStateSyncDto state)
        {
            Debug.LogFormat("TimeLineDetector work completed: {0}", gameState);

            switch (gameState.CurrentState)
            {
                case ClientGameState.PreRound:
                    _preRound.DurationSec = gameState.CurrentRound.PreRoundTime;
                    _preRound.StartFrom(gameState, gameState.CurrentStateTime);
                    // Seconds left in the countdown. For example, a 3-second pre-round entered 1
                    // second ago gives a round start in 2 seconds.
                    float preRoundTimeCost = gameState.CurrentRound.PreRoundTime - gameState.CurrentStateTime;

                    Debug.Log($"Starting round in {preRoundTimeCost} sec");
                    _asyncProcessor.StartCoroutine(SimulateRoundStarting(state, preRoundTimeCost));
                    break;
			    case ClientGameState.Round:
                    _preRound.DurationSec = gameState.CurrentRound.PreRoundTime;
                    // Starting the pre-round at its full length puts it straight into its finished
                    // state. The round then starts at the time already spent in it.
                    _preRound.StartFrom(gameState, gameState.CurrentRound.PreRoundTime);
			        // The round length excludes the detector's one-second finalization, so a
			        // 60-second round runs for 59 seconds.
			        _roundHandler.DurationSec = gameState.CurrentRound.TimeSec - gameState.RoundFinalizationTimeSec;
                    _roundHandler.StartFrom(gameState, gameState.CurrentStateTime);
			        break;
			    // No timeline component is started for the finalization second.
			    case ClientGameState.RoundFinalization:
			        break;
			    case ClientGameState.PostRound:
			        _roundResultHandler.DurationSec = gameState.RoundResult.ResultScreenTimeout;
			        _roundResultHandler.StartFrom(gameState, gameState.CurrentStateTime);
			        break;
			    case ClientGameState.GameResult:
                    if (_gameController.LastSelectedArena.IsPlayoffGameMode)
                    {
                        _playoffResultHandler.StartFrom(gameState, gameState.CurrentStateTime);
                    }
                    else
                    {
                        // A non-playoff result screen runs for a fixed ten seconds.
                        _gameResultHandler.DurationSec = 10f;
                        _gameResultHandler.StartFrom(gameState, gameState.CurrentStateTime);
                    } 
			        break;
			    default:
			        Debug.LogFormat("Unknown state in game cycle, return to lobby, state = {0}", gameState.CurrentState);
			        Debug.LogFormat("-------------------- TUT ------------------------ STATE = {0}", 
			            gameState.CurrentState);
			        break;
			}
        }

        /// <summary>
        /// Waits out the countdown, advances the received DTO's TotalGameTimeSec by the same delay,
        /// and builds a new detector from it. The elapsed time now equals the end of the pre-round,
        /// so the detector reports Round with a state time of zero. The DTO passed in is changed in
        /// place.
        /// </summary>
        private IEnumerator SimulateRoundStarting(Assets.Scripts.Domain.Dto.GameStateSyncDto stateSync, float startDelay)
        {
            //prepare
            yield return new WaitForSeconds(startDelay);
            stateSync.TotalGameTimeSec += startDelay;
            GameTimeLineDetector roundState = new GameTimeLineDetector(stateSync);
            
            //starting round
            _roundHandler.DurationSec = roundState.CurrentRound.TimeSec - roundState.RoundFinalizationTimeSec;
            _roundHandler.StartFrom(roundState, roundState.CurrentStateTime);
        } 
    }
}
