/*
 * Dialog that shows one entry of SpecialOffersController.ActiveOffers at a time, with next and
 * previous buttons that wrap around. ShowOffer picks the starting entry and opens the dialog. Each
 * selection goes through UpdateOfferView, which fills SpecialOfferView from the offer's metadata,
 * store prices and item counts and rebinds its buy action. Buying goes through
 * IRealCurrencyOperationService, and a bought shop item refreshes the money balance and closes the
 * dialog.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Services;
using Assets.Scripts.UI;
using I2.Loc;
using Newtonsoft.Json.Utilities;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Scenes.Lobby
{
    /// <summary>
    /// Serializable so Unity can store the string event and show it in the inspector.
    /// </summary>
    [Serializable]
    public class SpecialOfferButtonClickedEvent : UnityEvent<string>
    { }

    public class SpecialOfferDialogView : MessageBoxBase
    {
        [SerializeField]
        private SpecialOfferView _specialOfferView;
        [SerializeField]
        private Button _buttonPrevious;
        [SerializeField]
        private Button _buttonNext;

        private SpecialOffersController _specialOffersController;
        private IRealCurrencyOperationService _realCurrencyOperationService;
        private IRealMoneyStoreService _realMoneyStoreService;
        private Network.IMoneyService _moneyService;
        private SpecialOfferItemInfo _offerInfo;
        /// <summary>
        /// Position in ActiveOffers of the offer held in _offerInfo.
        /// </summary>
        private int _index;

        /// <summary>
        /// Metadata keys read from the offer item's info; the title and motto values are
        /// localization term ids.
        /// </summary>
        private const string OFFER_TITLE_META_KEY = "title_loc_id";
        private const string OFFER_MOTTO_META_KEY = "motto_loc_id";
        private const string OFFER_DISCOUNT_META_KEY = "discount";
        private const string OFFER_REF_PRICEID_META_KEY = "ref_price_id";

        [Inject]
        private void Init(SpecialOffersController specialOffersController, IRealCurrencyOperationService realCurrencyOperationService, IRealMoneyStoreService realMoneyStoreService, Network.IMoneyService moneyService)
        {
            _specialOffersController = specialOffersController;
            _realCurrencyOperationService = realCurrencyOperationService;
            _realMoneyStoreService = realMoneyStoreService;
            _moneyService = moneyService;

            _realCurrencyOperationService.ShopItemBought += OnShopItemBought;

            _buttonNext.onClick.AddListener(ShowNextOffer);
            _buttonPrevious.onClick.AddListener(ShowPreviousOffer);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _realCurrencyOperationService.ShopItemBought -= OnShopItemBought;
            _buttonNext.onClick.RemoveListener(ShowNextOffer);
            _buttonPrevious.onClick.RemoveListener(ShowPreviousOffer);
        }

        private void ShowNextOffer()
        {
            // Wraps forward: with 3 offers, index 2 goes to 0.
            if (_index < _specialOffersController.ActiveOffers.Count - 1)
                _index += 1;
            else
                _index = 0;

            _offerInfo = _specialOffersController.ActiveOffers[_index];
            UpdateOfferView();
        }

        private void ShowPreviousOffer()
        {
            // Wraps backward: with 3 offers, index 0 goes to 2.
            if (_index > 0)
                _index -= 1;
            else
                _index = _specialOffersController.ActiveOffers.Count - 1;

            _offerInfo = _specialOffersController.ActiveOffers[_index];
            UpdateOfferView();
        }

        private void OnShopItemBought(object sender, ShopItemBoughtArgs e)
        {
            // The event arguments are not checked, so purchases of other items also refresh money
            // and close the dialog.
            _moneyService.GetMoney();
            Close();
        }

        public void ShowOffer(string offerId)
        {
            // Navigation is shown only when there is more than one offer to cycle through.
            _buttonNext.gameObject.SetActive(_specialOffersController.ActiveOffers.Count > 1);
            _buttonPrevious.gameObject.SetActive(_specialOffersController.ActiveOffers.Count > 1);

            // With no offers, the dialog is not shown at all.
            if (_specialOffersController.ActiveOffers.Count == 0)
                return;

            // FindIndex returns -1 when no saleId matches, and the range check below turns that
            // into 0, so an unknown id shows the first offer.
            _index = string.IsNullOrEmpty(offerId) ? 0: _specialOffersController.ActiveOffers.FindIndex(o => o.saleId == offerId);

            if ((_index >= _specialOffersController.ActiveOffers.Count)
                || ( _index < 0))
                _index = 0;

            _offerInfo = _specialOffersController.ActiveOffers[_index];
            UpdateOfferView();
            base.Show();
        }

        private void UpdateOfferView()
        {
            _specialOfferView.OfferType = _offerInfo.offerType;
            _specialOfferView.Title = LocalizationManager.GetTranslation(_offerInfo.item.Info.GetMetaValue(OFFER_TITLE_META_KEY));
            _specialOfferView.Description = LocalizationManager.GetTranslation(_offerInfo.item.Info.GetMetaValue(OFFER_MOTTO_META_KEY));
            // The discount is stored as text in the metadata and converted to an int for the view.
            _specialOfferView.Discount = Convert.ToInt32(_offerInfo.item.Info.GetMetaValue(OFFER_DISCOUNT_META_KEY));
            var offerLocalizablePriceDescription = _realMoneyStoreService.GetShopItemDescription(_offerInfo.item.Info.Id);
            _specialOfferView.PriceLocalized = offerLocalizablePriceDescription == null ? "" : offerLocalizablePriceDescription.LocalizedPriceString;
            // The ref_price_id entry names another store item whose price is shown as
            // BasePriceLocalized. A missing description yields an empty string, as it does for the
            // offer price.
            var offerBasePriceDescription = _realMoneyStoreService.GetShopItemDescription(_offerInfo.item.Info.GetMetaValue(OFFER_REF_PRICEID_META_KEY));
            _specialOfferView.BasePriceLocalized = offerBasePriceDescription == null ? "" : offerBasePriceDescription.LocalizedPriceString;
            // Only stacks with a positive Count become offer items. The bonus item comes from the
            // first stack with a positive BonusCount, or from the default value when no stack has
            // one.
            var stackCounts = _offerInfo.item.Counts.Where(c => c.Count > 0);
            _specialOfferView.OfferItems = stackCounts.Select(c => SpecialOfferItem.CreateOfferItem(c)).ToArray();
            var bonusStackCount = _offerInfo.item.Counts.FirstOrDefault( c => c.BonusCount > 0 );
            _specialOfferView.BonusItem = SpecialOfferItem.CreateBonusItem(bonusStackCount);
            _specialOfferView.TimeRemaining = _offerInfo.expires;
            // Removing before adding keeps a single BuyOffer listener, however often the view is
            // refreshed.
            _specialOfferView.onBuy.RemoveListener(BuyOffer);
            _specialOfferView.onBuy.AddListener(BuyOffer);
            _specialOfferView.Refresh();
        }

        private void BuyOffer()
        {
            // Guards against a buy before any offer has been selected.
            if (_offerInfo == null)
                return;
            _realCurrencyOperationService.Buy(_offerInfo.item);
        }
    }
}
