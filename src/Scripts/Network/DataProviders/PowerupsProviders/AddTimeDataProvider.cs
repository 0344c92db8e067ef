/*
 * Drives the add-time power-up. It learns the game id from state sync events, sends the use
 * request on ActivateIncreaseTime, and raises TimeIncreased when the server acknowledges an
 * AddTime use. It also decides when adding time is allowed within a round. On each game state
 * received or restored, it raises TimeAddingAllowedChanged with the current answer and schedules
 * future changes on two countdown timers. The timers advance only when Tick is called by whatever
 * ticks this ITickable.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Scenes.MainGame;
using System;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Network.DataProviders.PowerupsProviders
{
    public class AddTimeDataProvider : ITimeIncreaseEventHandler, ITickable
    {
        private string _gameId;
        private readonly IGWMClient _gwmClient;
        private readonly IGameEventDispatcher _gameEventDispatcher;

        public event EventHandler TimeIncreaseRequested;
        public event EventHandler<TimeIncreasedArgs> TimeIncreased;
        public event EventHandler<TimeAddingAllowedChangedArgs> TimeAddingAllowedChanged;

        private readonly IGameStateSyncProvider _syncProvider;
        /// <summary>
        /// Assigning a new timer drops the previous one, since Tick advances only the timers held
        /// in these two fields.
        /// </summary>
        private CountdownTimer _timerEnabler;
        private CountdownTimer _timerDisabler;

        public AddTimeDataProvider(
            IGWMClient gwmClient,
            IGameEventDispatcher gameEventDispatcher,
            IGameStateSyncProvider syncProvider
        ) {
            _gwmClient = gwmClient;
            _gameEventDispatcher = gameEventDispatcher;
            _gameEventDispatcher.GameEventReceived += OnGameEventReceived;
            _syncProvider = syncProvider;
            // A regular sync and a restored game process run the same scheduling.
            _syncProvider.GameStateSync += OnGameStateReceived;
            _syncProvider.GameProcessRestoring += OnGameStateReceived;
        }

        private void OnGameEventReceived(object sender, GameEventArgs e)
        {
            switch (e.Event.Event)
            {
                case EventCode.RequestGameState:
                case EventCode.GameStateSync:
                    var reqGameState = e.Event.GetData<Domain.Dto.GameStateSyncDto>();
                    _gameId = reqGameState.GameId;
                    break;
                case EventCode.AckUsePowerUp:
                    var result = e.Event.GetData<UsedPowerUpResult>();
                    // Acknowledgements for other power-ups arrive on the same event code and are
                    // ignored here.
                    if (result.PowerUp == PowerUp.AddTime)
                        OnTimeIncreased(new TimeIncreasedArgs(result.AddTimeSec));
                    break;
            }
        }

        private void OnGameStateReceived(object sender, GameStateReceivedArgs e)
        {
            var gameTimeLine = e.GameState;
            // With no current round, nothing is scheduled and no allowed-state event is raised.
            if (gameTimeLine.CurrentRound == null)
                return;

            bool addTimeUnused = gameTimeLine.CurrentRound.UsedPowerUps.All(p => p.PowerUp != PowerUp.AddTime);
            // In the pre-round, adding opens BonusTimeSec after the round starts and closes 2 s
            // before the round ends. With PreRoundTime 5, CurrentStateTime 2, BonusTimeSec 10 and
            // TimeSec 60, it enables after 3 + 10 = 13 s and disables after 3 + 60 - 2 = 61 s.
            // Until then it is reported as not allowed.
            if (gameTimeLine.CurrentState == ClientGameState.PreRound)
            {
                float preRoundLeftSec = gameTimeLine.CurrentRound.PreRoundTime - gameTimeLine.CurrentStateTime;
                float bonusTimeEnableSec = preRoundLeftSec + e.State.BonusTimeSec;
                Debug.LogFormat("ADD TIME WILL ENABLED AFTER: {0}", bonusTimeEnableSec);

                _timerEnabler = new CountdownTimer(bonusTimeEnableSec, () =>
                {
                    OnTimeAddingAllowedChanged(new TimeAddingAllowedChangedArgs(true));
                });
                _timerEnabler.StartTimer();

                float bonusTimeDisableSec = preRoundLeftSec + gameTimeLine.CurrentRound.TimeSec - 2;
                Debug.LogFormat("ADD TIME WILL DISABLED AFTER: {0}", bonusTimeDisableSec);

                _timerDisabler = new CountdownTimer(bonusTimeDisableSec, () =>
                {
                    OnTimeAddingAllowedChanged(new TimeAddingAllowedChangedArgs(false));
                });
                _timerDisabler.StartTimer();

                OnTimeAddingAllowedChanged(new TimeAddingAllowedChangedArgs(false));
                return;
            }

            // Inside a round, isReconnecting means the bonus delay has not yet passed.
            // isRoundMiddle means the delay has passed and more than 2 s remain. With BonusTimeSec
            // 10 and TimeSec 60, a CurrentStateTime of 4 is reconnecting, 30 is round middle, and
            // 59 is neither.
            bool isReconnecting = gameTimeLine.CurrentStateTime < gameTimeLine.SyncState.BonusTimeSec;
            bool isRoundMiddle = gameTimeLine.CurrentStateTime < gameTimeLine.CurrentRound.TimeSec - 2 && !isReconnecting;
            if (addTimeUnused)
            {
                // Still before the bonus delay, so adding enables once the delay elapses, for
                // example after 10 - 4 = 6 s.
                if (isReconnecting)
                {
                    float bonusTimeEnableSec = gameTimeLine.SyncState.BonusTimeSec - gameTimeLine.CurrentStateTime;
                    Debug.LogFormat("ADD TIME WILL ENABLED AFTER: {0}", bonusTimeEnableSec);

                    _timerEnabler = new CountdownTimer(bonusTimeEnableSec, () =>
                    {
                        OnTimeAddingAllowedChanged(new TimeAddingAllowedChangedArgs(true));
                    });
                    _timerEnabler.StartTimer();
                }

                if (isReconnecting || isRoundMiddle)
                {
                    // Closes 2 s before the round ends, for example 60 - 2 - 30 = 28 s from now in
                    // the round-middle case.
                    float bonusTimeDisableSec = gameTimeLine.CurrentRound.TimeSec - 2 - gameTimeLine.CurrentStateTime;
                    Debug.LogFormat("ADD TIME WILL DISABLED AFTER: {0}", bonusTimeDisableSec);

                    _timerDisabler = new CountdownTimer(bonusTimeDisableSec, () =>
                    {
                        OnTimeAddingAllowedChanged(new TimeAddingAllowedChangedArgs(false));
                    });
                    _timerDisabler.StartTimer();
                }

                // Reports the state for right now: allowed only in the round middle. The timers
                // handle later changes.
                OnTimeAddingAllowedChanged(new TimeAddingAllowedChangedArgs(isRoundMiddle));
            }
            else
            {
                // If AddTime was already used this round, adding stays disabled and no timers are
                // set.
                OnTimeAddingAllowedChanged(new TimeAddingAllowedChangedArgs(false));
            }
        }

        /// <summary>
        /// Raises TimeIncreaseRequested before sending. The request carries the game id from the
        /// last sync, which is null if none has arrived.
        /// </summary>
        public void ActivateIncreaseTime()
        {
            OnTimeIncreaseRequested(EventArgs.Empty);
            _gwmClient.SendEvent(EventCode.RequestUsePowerUp, new UsedPowerUp
            {
                PowerUp = PowerUp.AddTime,
                GameId = _gameId
            });
        }

        protected virtual void OnTimeIncreaseRequested(EventArgs e)
        {
            EventHandler handler = TimeIncreaseRequested;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnTimeIncreased(TimeIncreasedArgs e)
        {
            EventHandler<TimeIncreasedArgs> handler = TimeIncreased;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnTimeAddingAllowedChanged(TimeAddingAllowedChangedArgs e)
        {
            EventHandler<TimeAddingAllowedChangedArgs> handler = TimeAddingAllowedChanged;
            if (handler != null) 
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Must be called every frame for the scheduled allowed-state changes to fire.
        /// </summary>
        public void Tick()
        {
            _timerEnabler?.Tick();
            _timerDisabler?.Tick();
        }

        /// <summary>
        /// One-shot timer that adds Time.deltaTime from StartTimer onward. It fires its action on
        /// the first tick where the elapsed time exceeds the duration. A zero or negative duration
        /// fires on the first tick with a positive deltaTime.
        /// </summary>
        private class CountdownTimer : ITickable
        {
            private bool _isRunning;
            private float _elapsedTime;

            private readonly float _durationSec;
            private Action _onFinish;

            public CountdownTimer(float durationSec, Action onFinish)
            {
                _durationSec = durationSec;
                _onFinish = onFinish;
            }

            public void StartTimer()
            {
                _isRunning = true;
                _elapsedTime = 0f;
            }

            private void StopTimer()
            {
                _isRunning = false;
                if (_onFinish != null)
                {
                    // The action is cleared before it runs, so it fires at most once.
                    Action handler = _onFinish;
                    _onFinish = null;
                    handler();
                }
            }

            public void Tick()
            {
                if (_isRunning)
                {
                    _elapsedTime += Time.deltaTime;
                    if (_elapsedTime > _durationSec)
                        StopTimer();
                }
            }
        }
    }
}
