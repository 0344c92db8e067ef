/*
 * Animates prize money between a total counter and a set of per-item counters. Show moves money
 * out: the total jumps to its full amount, then animates to zero while each counter animates to
 * its own amount. ToFond does the reverse, animating each counter to zero and the total up from
 * zero. Both are coroutines for the caller to yield on.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Scenes.Results
{
    public class PrizeCalculationShower : MonoBehaviour
    {
        [SerializeField] private ShowHideAnimationHelper _prizeAnimation = null;
        [SerializeField] private AnimatedValueController TotalValue = null;

        private const float SHOW_PRIZE_ANIMATION_DELAY = .5f;
        private const float ADDITIONAL_TIME_WHEN_ZERO_TOTAL = .2f;

        public IEnumerator Show(Money totalMoney, Dictionary<AnimatedValueController, Money> values, bool showPrizeAnimation)
        {
            // Set without animation so that the following animation to zero starts from the full
            // total.
            TotalValue.NotAnimatedValue = totalMoney.NonZeroAmount;

            if (showPrizeAnimation)
            {
                _prizeAnimation.Show();
                yield return new WaitForSeconds(SHOW_PRIZE_ANIMATION_DELAY);
                TotalValue.Value = 0;

                foreach (var value in values)
                {
                    value.Key.Value = value.Value.NonZeroAmount;
                }

                // Waits for the counter transition plus a 0.2 s margin; with a 1 s transition, the
                // animated branch lasts 0.5 + 1.2 + 0.5 = 2.2 s.
                yield return new WaitForSeconds(TotalValue.TransitionTimeSec + ADDITIONAL_TIME_WHEN_ZERO_TOTAL);
                _prizeAnimation.Hide();

                yield return new WaitForSeconds(SHOW_PRIZE_ANIMATION_DELAY);
            }
            else
            {
                // Without the panel animation the same values are assigned, but the coroutine does
                // not wait for them.
                TotalValue.Value = 0;

                foreach (var value in values)
                {
                    value.Key.Value = value.Value.NonZeroAmount;
                }
            }            
        }

        public IEnumerator ToFond(Money total, IEnumerable<AnimatedValueController> values)
        {
            TotalValue.NotAnimatedValue = 0;
            _prizeAnimation.Show();
            yield return new WaitForSeconds(SHOW_PRIZE_ANIMATION_DELAY);

            TotalValue.Value = total.NonZeroAmount;
            foreach (var value in values)
            {
                value.Value = 0;
            }

            yield return new WaitForSeconds(TotalValue.TransitionTimeSec + ADDITIONAL_TIME_WHEN_ZERO_TOTAL);
            _prizeAnimation.Hide();
        }
    }
}
