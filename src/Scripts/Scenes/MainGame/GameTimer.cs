using System;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Extensions;
using Assets.ScriptableObjects.Scripts;
using UnityEngine;

namespace Assets.Scripts.Scenes.MainGame
{
    /// <summary>
    /// Игровой таймер
    /// </summary>
    public class GameTimer  : MonoBehaviour
    {
        #region Serializable Fields

        /// <summary>
        /// Цвета таймера
        /// </summary>
        [SerializeField]
        private GameTimerColors _timerColors;

        #endregion

        #region Fields
        /// <summary>
        /// Текущая часть таймера
        /// </summary>
        private RoundPart _currentPart = RoundPart.Finish;

        /// <summary>
        /// Полное время раунда
        /// </summary>
        private float _roundDuration;

        /// <summary>
        /// Прошедшее время раунда
        /// </summary>
        private float _elapsedTimerTime;

        /// <summary>
        /// Признак сообщения о завершении
        /// </summary>
        private bool _isEnding;

        #endregion

        #region Events
        /// <summary>
        /// Произошла смена части таймера
        /// </summary>
        public event EventHandler<TimerPartChangedArgs> PartChanged;

        /// <summary>
        /// Произошла смена части таймера с увеличением времени слововвода
        /// </summary>
        public event EventHandler<TimerPartChangedArgs> IncreasePartChanged;

        /// <summary>
        /// Произошла смена части таймера с уменьшением времени слововвода
        /// </summary>
        public event EventHandler<TimerPartChangedArgs> DecreasePartChanged;

        /// <summary>
        /// Произошёл старт отсчёта времени
        /// </summary>
        public event EventHandler Started;

        /// <summary>
        /// Произошёл старт финишного отсчёта времени
        /// </summary>
        public event EventHandler Ending;

        /// <summary>
        /// Произошёл завершение отсчёта времени
        /// </summary>
        public event EventHandler Finished;

        /// <summary>
        /// Произошёл экстренный останов отсчёта времени
        /// </summary>
        public event EventHandler Stopped;

        #endregion

        #region Constants
        /// <summary>
        /// Ending fires once the time left drops below this many seconds; AddTime re-arms it when
        /// it pushes the remaining time back above it.
        /// </summary>
        private const float ENDING_DURATION = 2f;
        #endregion

        #region Properties

        /// <summary>
        /// Текущий цвет таймера
        /// </summary>
        public Color CurrentColor { get; private set; }

        /// <summary>
        /// Признак запущенного отсчёта времени
        /// </summary>
        public bool IsRunning { get; private set; }

        /// <summary>
        /// Часть таймера, в которой находится раунд
        /// </summary>
        public RoundPart Part
        {
            get
            {
                var progress = Progress;
                // Thresholds split progress into thirds: for example, a progress of 0.5 gives
                // Middle and 0.7 gives Finish. Progress of 1 or more always falls into Finish.
                return (progress < 0.33f)  
                    ? RoundPart.Start 
                    : (0.33 <= progress && progress < 0.66) 
                        ? RoundPart.Middle 
                        : RoundPart.Finish;
            }
        }

        /// <summary>
        /// Текущий прогресс таймера (0 - начало, 1 - конец)
        /// </summary>
        public float Progress
        {
            get
            {
                // With a zero round duration this divides by zero, so RoundSec must be set before
                // the timer runs.
                return _elapsedTimerTime / _roundDuration;
            }
        }
        
        /// <summary>
        /// Обратный прогресс таймера (1 - начало, 0 - конец)
        /// </summary>
        public float BackProgress => 1f - Progress;

        /// <summary>
        /// Длительность раунда
        /// </summary>
        public float RoundSec {
            get { return _roundDuration; }
            set { _roundDuration = value;  }
        }
        #endregion

        #region Public

        /// <summary>
        /// Запустить отсчёт времени с заданной продолжительностью
        /// </summary>
        /// <param name="roundSec">Общее время для отсчёта</param>
        /// <param name="startFromSec">Секунда, с которой начать отсчёт</param>
        public void Run(float roundSec, float startFromSec)
        {
            _roundDuration = roundSec;
            // A start second beyond the round length is dropped and counting restarts from zero.
            // For example, Run(60, 70) starts at 0 while Run(60, 20) starts at 20.
            _elapsedTimerTime = (startFromSec <= roundSec)
                ? startFromSec
                : 0;
            IsRunning = true;
            _isEnding = false;
            
            OnStarted();
        }

        /// <summary>
        /// Запустить отсчёт времени с заначениями по умолчанию
        /// </summary>
        public void Run()
        {
            // This overload keeps the previous round duration, so RoundSec or the other Run must
            // have set it first.
            _elapsedTimerTime = 0;
            IsRunning = true;
            _isEnding = false;
            
            OnStarted();
        }

        /// <summary>
        /// Увеличить прошедшее время
        /// </summary>
        /// <param name="sec">Секунды</param>
        public void AddTime(float sec)
        {
            // Time is given back by lowering the elapsed time, and a request larger than the
            // elapsed time is rejected whole rather than clamped at zero.
            if (IsRunning && _elapsedTimerTime >= sec)
            {
                _elapsedTimerTime -= sec;
                // Ending is re-armed only if the returned time leaves more than ENDING_DURATION.
                // For example, in a 60 s round at 59 s elapsed, adding 5 gives 54 s with 6 s left,
                // so Ending can fire again.
                if (_roundDuration - _elapsedTimerTime > ENDING_DURATION)
                {
                    _isEnding = false;
                }
            }
            else
            {
                Debug.LogFormat("Add time reject, timerTime = {0}, addTime = {1}", _elapsedTimerTime, sec);
            }
        }

        /// <summary>
        /// Подсчёт времени и его продолжительности
        /// </summary>
        private void Update()
        {
            if (!IsRunning)
                return;

            _elapsedTimerTime += Time.deltaTime;

            // Clamping keeps Progress at exactly 1 at the end, which the completion check below
            // relies on.
            if (_elapsedTimerTime > _roundDuration)
            {
                _elapsedTimerTime = _roundDuration;
            }

            // _currentPart starts as Finish, so the first frame in Start or Middle counts as an
            // increasing change.
            var part = Part;
            CurrentColor = _timerColors.GetColor(part);
            if (_currentPart != part)
            {
                // Moving back to an earlier part can only happen after AddTime has returned time.
                // Any other change is treated as a decrease.
                if ((_currentPart == RoundPart.Finish && (part == RoundPart.Middle || part == RoundPart.Start))
                    || (_currentPart == RoundPart.Middle && part == RoundPart.Start))
                {
                    OnIncreasePartChanged(new TimerPartChangedArgs(part, Part.GetScoreMulFactor()));
                }
                else
                {
                    OnDecreasePartChanged(new TimerPartChangedArgs(part, Part.GetScoreMulFactor()));
                }

                // The general PartChanged event always fires after the directional one, and
                // _currentPart is updated last, so handlers of all three events still see the old
                // part in _currentPart.
                OnPartChanged(new TimerPartChangedArgs(part, Part.GetScoreMulFactor()));
                _currentPart = part;
            }

            if (!_isEnding && _roundDuration - _elapsedTimerTime < ENDING_DURATION)
            {
                _isEnding = true;
                OnEnding();
            }

            // Elapsed time is clamped to the duration above, so Progress reaches 1 here and
            // Stop(true) raises Finished exactly once before IsRunning turns false.
            if (Math.Abs(Progress - 1f) < 0.00001f)
            {
                Stop(true);
            }
        }

        /// <summary>
        /// Остановить время
        /// </summary>
        /// <param name="isFinishing">Признак нормального завершения</param>
        private void Stop(bool isFinishing)
        {
            // IsRunning is cleared before the events fire, so their handlers already see a stopped
            // timer.
            IsRunning = false;
            if (isFinishing)
            {
                OnFinished();
            }
            else
            {
                OnStopped();
            }
        }

        /// <summary>
        /// Остановить время
        /// </summary>
        public void Stop()
        {
            // An external stop raises Stopped instead of Finished.
            Stop(false);
        }
        #endregion

        #region Event Invoking
        protected virtual void OnPartChanged(TimerPartChangedArgs e)
        {
            var handler = PartChanged;
            handler?.Invoke(this, e);
        }

        protected virtual void OnIncreasePartChanged(TimerPartChangedArgs e)
        {
            var handler = IncreasePartChanged;
            handler?.Invoke(this, e);
        }

        protected virtual void OnDecreasePartChanged(TimerPartChangedArgs e)
        {
            var handler = DecreasePartChanged;
            handler?.Invoke(this, e);
        }

        protected virtual void OnStarted()
        {
            var handler = Started;
            handler?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnEnding()
        {
            var handler = Ending;
            handler?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnFinished()
        {
            var handler = Finished;
            handler?.Invoke(this, EventArgs.Empty);
        }
        
        protected virtual void OnStopped()
        {
            var handler = Stopped;
            handler?.Invoke(this, EventArgs.Empty);
        }
        #endregion
    }
}
