/*
 * Plays an audio source once on each TickSecond raised by a SimpleTimerController. The controller
 * comes from the serialized field or, failing that, from the same object.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
    class SimpleTimerTickSfx: MonoBehaviour
    {
        [SerializeField]
        private SimpleTimerController _timer;

        [SerializeField]
        private AudioSource _tickSfx;

        private void Awake()
        {
            _timer = _timer ?? GetComponent<SimpleTimerController>();
            _timer.TickSecond += TimerOnTickSecond;
        }

        private void OnDestroy()
        {
            // Unsubscribes only if a timer is present when the object is destroyed.
            if(_timer != null)
            {
                _timer.TickSecond -= TimerOnTickSecond;
            }
        }

        private void TimerOnTickSecond(object sender, SimpleTimerTickArgs simpleTimerTickArgs)
        {
            // With no audio source assigned, the tick is ignored.
            if(_tickSfx != null)
            {
                _tickSfx.Play();   
            }
        }
    }
}
