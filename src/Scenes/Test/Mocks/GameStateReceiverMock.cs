/*
 * Fake game-state provider. On GetState it raises GameStateSync at once with TestUtils.GameState
 * and a GameTimeLineDetector built from that state. SimulateGetting is a coroutine variant that
 * sends a state with 3 s elapsed, waits out the rest of the last round, sends a result state,
 * waits out its result screen, and repeats the cycle twice.
 */
using System;
using System.Collections;
using System.Linq;
using Assets.Scenes.Test;
using Assets.Scripts.Domain;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.MainGame;
using Assets.Scripts.Test;
using UnityEngine;

namespace Assets.Scenes.Test.Mocks
{
    public class GameStateReceiverMock : MonoBehaviour, IGameStateSyncProvider
    {
        public event EventHandler<GameStateReceivedArgs> GameStateSync;
        public event EventHandler<GameStateReceivedArgs> GameProcessRestoring;
        public event EventHandler PlayerSearchRestoring;
        public event EventHandler<PlayoffStateSyncArgs> PlayoffRestoring;

        public void GetState()
        {
            SimulateGettingAtOnce();
        }

        private void SimulateGettingAtOnce()
        {
            var state = TestUtils.GameState;
            GameTimeLineDetector detector = new GameTimeLineDetector(state);

            OnGameStateReceived(new GameStateReceivedArgs(state, detector));
        }

        private IEnumerator SimulateGetting()
        {
            int i = 0;
            // Runs the send, wait, send, wait cycle two times.
            while (i < 2)
            {
                var state = TestUtils.GameState;
                // Marks 3 s as already elapsed for the first event of each cycle.
                state.TotalGameTimeSec = 3;
                OnGameStateReceived(new GameStateReceivedArgs(state, new GameTimeLineDetector(state)));

                var resultState = TestUtils.GameState;
                // Remaining time is the last round's pre-round time plus its length, minus the 3 s
                // already set. For example, 5 + 60 − 3 = 62 s, used as the wait below.
                resultState.TotalGameTimeSec = resultState.Rounds.Last().PreRoundTime + resultState.Rounds.Last().TimeSec -
                                               state.TotalGameTimeSec;
                yield return new WaitForSeconds(resultState.TotalGameTimeSec);

                OnGameStateReceived(new GameStateReceivedArgs(resultState, new GameTimeLineDetector(resultState)));

                // Waits for the first round result's screen timeout before the next cycle.
                yield return new WaitForSeconds(resultState.RoundResults.First().ResultScreenTimeout);

                i++;
            }
        }
        
        protected virtual void OnGameStateReceived(GameStateReceivedArgs e)
        {
            EventHandler<GameStateReceivedArgs> handler = GameStateSync;
            handler?.Invoke(this, e);
        }
    }
}
