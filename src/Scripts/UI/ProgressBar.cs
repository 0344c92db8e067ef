/*
 * Shows an integer value out of a maximum as an image fill, an optional sprite chosen by fill
 * level, and formatted "value / max" text. Property setters clamp values into 0..max and redraw
 * only when a value actually changes. StartAnimation instead makes Update grow the fill from zero
 * to the current value over a set time, without touching the text.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Assets.Scripts.UI.Utils;

namespace Assets.Scripts.UI
{
    public class ProgressBar : MonoBehaviour
    {
        [SerializeField]
        private Image _fillerImage;
        [SerializeField]
        private TextMeshProUGUI _progressText;

        [SerializeField]
        private int _value;
        [SerializeField]
        private int _maxValue;
        [SerializeField]
        private NumberFormat _numberFormat;

        [SerializeField]
        private Sprite[] _fillerSprites;

        /// <summary>
        /// Fill level used during animation, in the same units as _value.
        /// </summary>
        private float _currentValue;
        /// <summary>
        /// Units per second added to _currentValue. Zero means no animation is running.
        /// </summary>
        private float _animationSpeed;


        public int Value
        {
            get { return _value; }
            set
            {
                // The raw value is stored first and then clamped. For example, 150 with a maximum
                // of 100 is stored, cut to 100, and drawn as a full bar.
                if (PropertySetter.SetStruct(ref _value, value))
                {
                    EnsureValues();
                    UpdateVisuals();
                }
            }
        }

        public int MaxValue
        {
            get { return _maxValue; }
            set
            {
                // Lowering the maximum also pulls the value down. For example, a value of 80 with
                // a new maximum of 50 becomes 50.
                if (PropertySetter.SetStruct(ref _maxValue, value))
                {
                    EnsureValues();
                    UpdateVisuals();
                }
            }
        }

        public NumberFormat NumberFormat
        {
            get { return _numberFormat; }
            set
            {
                if (PropertySetter.SetStruct(ref _numberFormat, value))
                    UpdateVisuals();
            }
        }


        void Update()
        {
            if (_animationSpeed == 0)
                return;

            _currentValue += _animationSpeed * Time.deltaTime;
            // Once the fill reaches _value it is snapped to it and the animation stops. The
            // progress text is not refreshed here.
            if (_currentValue >= _value)
            {
                _currentValue = _value;
                _animationSpeed = 0;
            }

            float progress = _currentValue / _maxValue;
            SetFillerSprite(progress);
            _fillerImage.fillAmount = _currentValue / _maxValue;
        }


        /// <summary>
        /// Speed is value divided by duration. For example, a value of 60 over 2 seconds gives 30
        /// units per second, so the fill reaches 60 after 2 seconds. A duration of zero stops any
        /// running animation and leaves the fill where it is.
        /// </summary>
        public void StartAnimation(float duration)
        {
            if (duration == 0)
            {
                _animationSpeed = 0;
                return;
            }

            _currentValue = 0;
            _animationSpeed = _value / duration;
        }


        private void UpdateVisuals()
        {
            // With a zero maximum the bar is drawn empty and the text is hidden, which also keeps
            // the division below from dividing by zero.
            if (_maxValue == 0)
            {
                _fillerImage.fillAmount = 0;
                SetFillerSprite(0f);
                _progressText.gameObject.SetActive(false);
                return;
            }

            float progress = ((float)_value / _maxValue);

            SetFillerSprite(progress);

            _fillerImage.fillAmount = progress;

            INumberFormatter formatter = NumberFormatter.GetFormatter(_numberFormat);
            _progressText.text = string.Format("{0} / {1}", formatter.Format(_value), formatter.Format(_maxValue));
            _progressText.gameObject.SetActive(true);
        }

        private void EnsureValues()
        {
            if (_value < 0)
                _value = 0;
            if (_maxValue < 0)
                _maxValue = 0;
            if (_value > _maxValue)
                _value = _maxValue;
        }

        /// <summary>
        /// Splits 0..1 into equal bands, one per sprite. With 4 sprites, progress 0.6 gives 0.6 /
        /// 0.25 = 2.4, so index 2. A full bar gives 4, which is clamped to the last index, 3.
        /// </summary>
        private void SetFillerSprite(float value)
        {
            if (_fillerSprites == null || _fillerSprites.Length == 0)
                return;

            float range = 1f / _fillerSprites.Length;
            int index = (int)Mathf.Clamp(value / range, 0, _fillerSprites.Length - 1);
            _fillerImage.sprite = _fillerSprites[index];
        }
    }
}
