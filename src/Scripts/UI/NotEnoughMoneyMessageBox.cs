/*
 * Animated message box that shows the amount, the price, the currency icon, the power-up and the
 * user's total in the matching currency. It then appears through a show/hide animation helper.
 * Closing plays the helper's hide animation and waits 0.3 seconds before the base close runs, so
 * the box stays visible while it fades.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.UI.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class NotEnoughMoneyMessageBox : MessageBoxBase
    {
        public TextMeshProUGUI AmountText;
        public TextMeshProUGUI PriceText;
        public TextMeshProUGUI TotalText;
        
        [SerializeField]
        private ShowHideAnimationHelper _helper;


        /// <summary>
        /// Each of the three text fields may be left unassigned and is then skipped. The total is
        /// TotalHard for a hard price and TotalSoft for any other type. Icons and power-up views
        /// are set on every matching child, including nested ones.
        /// </summary>
        public void Show(Price price, Money userMoney, PowerUp powerUp, int amount)
        {
            if (AmountText != null)
                AmountText.text = string.Format("{0:D}", amount);

            if (PriceText != null)
                PriceText.text = string.Format("{0:D}", price.Amount);

            PriceIconView[] priceIcons = GetComponentsInChildren<PriceIconView>();
            foreach (PriceIconView icon in priceIcons)
                icon.PriceType = price.Type;

            PowerUpView[] powerUps = GetComponentsInChildren<PowerUpView>();
            foreach (PowerUpView item in powerUps)
                item.PowerUp = powerUp;

            if (TotalText != null)
                TotalText.text = string.Format("{0:D}", (price.Type == PriceType.Hard) ? userMoney.TotalHard : userMoney.TotalSoft);

            Show();
        }




        public override void Show()
        {
            base.Show();
            _helper.Show();
        }

        /// <summary>
        /// Hide is started only when the object is active in the hierarchy, because Unity cannot
        /// run a coroutine on an inactive object.
        /// </summary>
        public override void Close()
        {
            if (gameObject.activeInHierarchy)
                StartCoroutine(Hide());
        }

        /// <summary>
        /// The helper animation runs only if the box is currently shown, but the 0.3 second wait
        /// happens either way before base.Close.
        /// </summary>
        IEnumerator Hide()
        {
            if ((_helper != null) && IsShown)
                _helper.Hide();

            yield return new WaitForSeconds(.3f);
            base.Close();
        }

    }
}
