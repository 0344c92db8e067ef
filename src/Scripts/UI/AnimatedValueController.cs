using Assets.Scripts.UI.Utils;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.UI
{
    /// <summary>
    /// Shows a number. Value is the amount the counter runs to over TransitionTimeSec and NotAnimatedValue the amount
    /// it jumps to; no counting plays here, so both show the new amount at once.
    /// </summary>
    public class AnimatedValueController : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _text;
        [SerializeField] private NumberFormat _numberFormat;
        [SerializeField] private float _transitionTimeSec = 1f;

        private int _value;

        public float TransitionTimeSec
        {
            get { return _transitionTimeSec; }
        }

        public int Value
        {
            get { return _value; }
            set { NotAnimatedValue = value; }
        }

        public int NotAnimatedValue
        {
            get { return _value; }
            set
            {
                _value = value;
                _text.text = NumberFormatter.GetFormatter(_numberFormat).Format(value);
            }
        }
    }
}
