/*
 * Drives an Image's fillAmount from the injected GameTimer's remaining share of time
 * (BackProgress), so the fill drains as the round runs. While draining, each frame sets the fill
 * directly, half a second's worth of progress below BackProgress. When remaining time jumps up,
 * for example after time is added, or at round start, a coroutine raises the fill to the new level
 * over about GrownTime seconds. _lastValue links both paths, and _growner keeps a single coroutine
 * at a time. The timer's Stopped event empties the fill at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame
{
    /// <summary>
    /// Класс-"наливатель" таймера
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class ImageFiller: MonoBehaviour
    {
        #region Serializable Fields

        /// <summary>
        /// Время "наливания" таймера
        /// </summary>
        [SerializeField]
        private float GrownTime = 0.3f;

        #endregion

        #region Fields

        /// <summary>
        /// Таймер
        /// </summary>
        private GameTimer _timer;

        /// <summary>
        /// Спрайт наливания
        /// </summary>
        private Image _image;

        /// <summary>
        /// Последнее значение "наполненности"
        /// </summary>
        private float _lastValue;

        /// <summary>
        /// Корутина "наливателя"
        /// </summary>
        private IEnumerator _growner;

        #endregion

        #region Methods: Zenject

        [Inject]
        private void Init(GameTimer gameTimer)
        {
            _timer = gameTimer;
            _timer.Stopped +=OnStopped;
        }
        #endregion

        #region Methods: Unity

        private void OnDestroy()
        {
            // Relies on Init having run, since _timer is set only by injection.
            _timer.Stopped -= OnStopped;
        }

        private void OnStopped(object sender, System.EventArgs e)
        {
            _image.fillAmount = 0;
            _lastValue = 0;
        }

        private void Awake()
        {
            _image = GetComponent<Image>();
        }

        private void Update()
        {
            if (!_timer.IsRunning)
            {
                // Zeroing here makes the first running frame see a higher value and start the
                // growth coroutine from 0, so the fill rises from empty at round start.
                _lastValue = 0;
                return;
            }

            // For RoundSec 60, delta is 0.5/60 ≈ 0.0083, so at BackProgress 0.5 the fill shows
            // about 0.4917 and empties half a second before the end.
            var delta = 0.5f / _timer.RoundSec;
            var newValue = Mathf.Max(0,_timer.BackProgress - delta);
            if (newValue <= _lastValue)
            {
                _image.fillAmount = newValue;
                _lastValue = newValue;
            }
            else if (_growner==null)
            {
                // Assigning _growner inside the call marks growth as running, so later frames do
                // not start a second coroutine.
                StartCoroutine(_growner = GrownTo(_lastValue));
            }
        }


        #endregion

        #region Methods: Routines

        /// <summary>
        /// Корутина "наливателя"
        /// </summary>
        private IEnumerator GrownTo(float grownFrom)
        {   
            // growElapsed counts the seconds spent growing, and growElapsed / GrownTime is the share
            // of the gap covered so far.
            float growElapsed = 0;
            // The gap is recomputed every frame because BackProgress keeps falling; with GrownTime
            // 0.3, start 0.2 and BackProgress 0.8, after 0.15 s the fill is 0.2 + 0.5 × 0.6 = 0.5,
            // and the loop ends once the fill reaches BackProgress.
            do
            {
                var gap = _timer.BackProgress -grownFrom;
                _image.fillAmount = _lastValue + ((growElapsed / GrownTime) * gap);
                growElapsed += Time.deltaTime;
                yield return null;
            } while (_image.fillAmount < _timer.BackProgress);

            // Clearing the handle lets Update start a new growth, and draining resumes from the
            // level reached, one delta lower on the next frame.
            _growner = null;
            _lastValue = _timer.BackProgress;
        }

        #endregion
    }
}
