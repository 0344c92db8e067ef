/*
 * Dialog shown when a price cannot be paid. It picks localized title, explanation and button text,
 * plus a screen name, according to the price's currency. On confirmation it opens the shop section
 * for that currency through the injected shop controller. The currency is stored when the dialog
 * is shown so the confirm handler knows which shop handler to call.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Scenes.Shop;
using I2.Loc;
using System;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.UI
{
    public class NotEnoughtMoneyDialogView : MessageBoxBase
    {
        private ShopController _shopController;
        private PriceType _priceType;


        [Inject]
        private void Init(ShopController shopController)
        {
            _shopController = shopController;
        }

        /// <summary>
        /// dataObject must be a Price, otherwise the cast throws. Any currency other than Soft or
        /// Hard throws ArgumentOutOfRangeException before anything is shown.
        /// </summary>
        public override void Show(object dataObject, Action<object> onConfirm)
        {
            Price price = (Price)dataObject;
            string title = string.Empty;
            string text = string.Empty;
            string confirmButtonText = string.Empty;
            _priceType = price.Type;
            switch (price.Type)
            {
                case PriceType.Soft:                    
                    _screenName = "not_enough_coins";
                    title = ScriptLocalization.error_dialog_coinsgemsout_soft_title;
                    text = ScriptLocalization.error_dialog_coinsgemsout_soft_explanation;
                    confirmButtonText = ScriptLocalization.error_dialog_coinsgemsout_soft_button;
                    break;
                case PriceType.Hard:
                    _screenName = "not_enough_gems";
                    title = ScriptLocalization.error_dialog_coinsgemsout_hard_title;
                    text = ScriptLocalization.error_dialog_coinsgemsout_hard_explanation;
                    confirmButtonText = ScriptLocalization.error_dialog_coinsgemsout_hard_button;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            Show(text, title, confirmButtonText);
        }

        /// <summary>
        /// Base confirm handling runs first. Then the shop is opened for the currency remembered by
        /// the most recent Show call.
        /// </summary>
        protected override void OnConfirmed(EventArgs args)
        {
            base.OnConfirmed(args);
            if (_priceType == PriceType.Soft)
            {
                _shopController.ShowOnSoftHandler();
            }
            if (_priceType == PriceType.Hard)
            {
                _shopController.ShowOnHardHandler();
            }
        }
    }
}
