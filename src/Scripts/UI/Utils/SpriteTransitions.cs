/*
 * Cross-fades two images by setting Image1's alpha to 1 − Value and Image2's alpha to Value, with
 * Value clamped to 0..1. The work is done in Update only when Value has changed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Utils
{
    public class SpriteTransitions : MonoBehaviour
    {
        public Image Image1;
        public Image Image2;

        [Tooltip("Value from 0 to 1 where 0 - Image1, 1 - Image2")]
        public float Value;

        private float _oldValue;

        private void Update()
        {
            // Changes under 0.001 are skipped. _oldValue starts at 0, so a Value of 0 at start is
            // never applied and both images keep their own alpha until Value moves.
            if (Math.Abs(_oldValue - Value) < 0.001)
            {
                return;
            }


            // The clamp writes back into Value, so the inspector shows the clamped number.
            if(Value > 1)
            {
                Value = 1;
            }

            if(Value < 0)
            {
                Value = 0;
            }

            // Only alpha changes; RGB is kept. For example, Value 0.25 gives Image1 alpha 0.75 and
            // Image2 alpha 0.25.
            Image1.color = new Color(Image1.color.r, Image1.color.g, Image1.color.b, 1 - Value);
            Image2.color = new Color(Image2.color.r, Image2.color.g, Image2.color.b, Value);

            _oldValue = Value;
        }
    }
}
