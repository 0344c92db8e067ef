using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Utils
{
    public static class AnimValueUtil
    {
        /// <summary>
        /// Moves the slider from its current value to value in a straight line over duration
        /// seconds, on a coroutine run by owner.
        /// </summary>
        public static void ChangeSliderValue(MonoBehaviour owner, Slider slider, float value, float duration)
        {
            owner.StartCoroutine(ChangeSliderValue(slider, value, duration));
        }

        private static IEnumerator ChangeSliderValue(Slider slider, float value, float duration)
        {
            var startValue = slider.value;
            for (var elapsed = 0f; elapsed < duration; elapsed += Time.deltaTime)
            {
                slider.value = startValue + (value - startValue) * (elapsed / duration);
                yield return null;
            }

            slider.value = value;
        }
    }
}
