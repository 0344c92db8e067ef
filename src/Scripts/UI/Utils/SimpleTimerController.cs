/*
 * Counts down a length in seconds frame by frame and can start partway through. It raises Started,
 * then one TickSecond for each new whole elapsed second, then Stopped. StartTimer sets the state
 * and raises Started unless no time is left, in which case it stops at once. Update subtracts
 * frame time until nothing remains and then calls Stop. Stop can also be called directly and
 * raises Stopped even if the timer was not running.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
    public class SimpleTimerController : MonoBehaviour
    {
        public event EventHandler<SimpleTimerStartedArgs> Started;
        public event EventHandler Stopped;
        public event EventHandler<SimpleTimerTickArgs> TickSecond;

        public bool IsRunning { get; private set; }

        private float _lenghtSec;
        private int _lastSec;
        private float _remaining;

        public void StartTimer(float lenghtSec, float elapsedTime)
        {
            _lenghtSec = lenghtSec;
            // Example: a length of 10 with 3.4 s elapsed leaves 6.6 s.
            _remaining = lenghtSec - elapsedTime;

            if (_remaining <= 0f)
            {
                // With nothing left the timer only raises Stopped; Started is never raised.
                Stop();
                return;
            }

            // Starting from the whole seconds already elapsed (3 in the example) stops a tick from
            // firing for a second that was already counted; the first tick comes at 4.
            _lastSec = Mathf.FloorToInt(elapsedTime);
            IsRunning = true;

            OnStarted(new SimpleTimerStartedArgs(lenghtSec, elapsedTime, _remaining));
        }

        public void Stop()
        {
            IsRunning = false;
            OnStopped();
        }

        private void Update()
        {
            if (!IsRunning)
            {
                return;
            }

            if (_remaining <= 0f)
            {
                Stop();
                return;
            }

            // The elapsed whole second is worked out before this frame's time is subtracted. A
            // frame that skips several seconds raises only one tick, for the latest second.
            var sec = Mathf.FloorToInt(_lenghtSec - _remaining);
            if (sec != _lastSec)
            {
                _lastSec = sec;
                // Seconds from the end are the length minus the elapsed whole seconds, cast to
                // int: a length of 10 with sec 4 gives 6, and a length of 10.5 gives 6 as well.
                OnTickSecond(new SimpleTimerTickArgs(sec, (int)(_lenghtSec - sec)));
            }

            _remaining -= Time.deltaTime;
        }

        protected virtual void OnStarted(SimpleTimerStartedArgs e)
        {
            var handler = Started;
            if (handler != null)
                handler(this, e);
        }

        protected virtual void OnStopped()
        {
            var handler = Stopped;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        protected virtual void OnTickSecond(SimpleTimerTickArgs e)
        {
            var handler = TickSecond;
            if (handler != null)
                handler(this, e);
        }
    }

    public class SimpleTimerStartedArgs : EventArgs
    {
        public SimpleTimerStartedArgs(float lenghtSec, float elapsedTime, float remainingTime)
        {
            LenghtSec = lenghtSec;
            ElapsedTime = elapsedTime;
            RemainingTime = remainingTime;
        }

        public float LenghtSec { get; private set; }
        public float ElapsedTime { get; private set; }
        public float RemainingTime { get; private set; }
    }

    public class SimpleTimerTickArgs: EventArgs
    {
        public SimpleTimerTickArgs(int secFromStart, int secFromEnd)
        {
            SecFromStart = secFromStart;
            SecFromEnd = secFromEnd;
        }

        public int SecFromStart { get; private set; }
        public int SecFromEnd { get; private set; }
    }
}
