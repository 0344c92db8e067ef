/*
 * Shows the price on a shop item's buy button in one of three styles and forwards the purchase to
 * the shop service. Assigning Resource decides which style's view is active and writes the price
 * text. SetLocalizedPrice can later replace the real-money text with a store-supplied string.
 */
using Assets.Scripts.Domain;
using TMPro;
using UnityEngine;
using Zenject;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Network.DataProviders;

namespace Assets.Scripts.Scenes.Shop {
    public class ShopButtonView : MonoBehaviour {
        [SerializeField]
        private GameObject _softView;
        [SerializeField]
        private GameObject _hardView;
        [SerializeField]
        private GameObject _realView;

        [SerializeField]
        private TextMeshProUGUI _softText;
        [SerializeField]
        private TextMeshProUGUI _hardText;
        [SerializeField]
        private TextMeshProUGUI _realText;

        private ConsumableResource _resource;
        private IShopOperationService _shopService;

        [Inject]
        private void Init(IShopOperationService shopService) {
            _shopService = shopService;
        }

        public void SendBuy() {
            _shopService.Buy(Resource);
        }

        /// <summary>
        /// Every assignment refreshes the view, including assigning the same item again.
        /// </summary>
        public ConsumableResource Resource {
            get { return _resource; }
            set {
                _resource = value;
                UpdateView();
            }
        }

        private void UpdateView() {
            // A null resource leaves the views and texts as they were.
            if (Resource == null) {
                return;
            }
            // A positive USD price wins over the in-game price type; for example, PriceUsd 2 shows
            // only the real view with "$2".
            var isReal = Resource.PriceUsd > 0;
            // When the price is not real and its type is neither Soft nor Hard, all three views
            // are hidden.
            var isSoft = !isReal && Resource.Info.Price.Type == PriceType.Soft;
            var isHard = !isReal && Resource.Info.Price.Type == PriceType.Hard;
            _realView.SetActive(isReal);
            _softView.SetActive(isSoft);
            _hardView.SetActive(isHard);
            if (isReal) {
                _realText.text = string.Format("${0:}", Resource.PriceUsd);
            } else {
                // Both texts get the amount; only the view that is active is visible.
                _softText.text = _hardText.text = string.Format("{0}", Resource.Info.Price.Amount);
            }
        }

        /// <summary>
        /// Only the real-money text changes. A later Resource assignment writes the dollar format
        /// over it again.
        /// </summary>
        public void SetLocalizedPrice(string localizedPrice) {
            _realText.text = localizedPrice;
        }
    }
}
