/*
 * Animated buy panel that, when shown, plays its show animation and closes the sibling panels in
 * _otherWindows and the not-enough-money box, so only one is open at a time.
 */
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class BuyBonusPanel : BuyBonusMessageBox
    {
        [SerializeField]
        private ShowHideAnimationHelper _helper;

        [SerializeField]
        private BuyBonusPanel[] _otherWindows;

        public override void Show()
        {
            base.Show();
            _helper.Show();
            foreach (var panel in _otherWindows)
            {
                panel.Close();
            }
            NotEnoughMoney.Close();
        }

        /// <summary>
        /// base.Close is not called; the panel unregisters from the back button and hides with
        /// animation only if it was shown.
        /// </summary>
        public override void Close()
        {
            BackButtonService.UnRegister(this);

            if (IsShown)
            {
                _helper.Hide();
                IsShown = false;
            }
        }
    }
}
