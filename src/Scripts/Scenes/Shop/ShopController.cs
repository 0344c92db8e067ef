/*
 * Builds shop item views from received shop data and opens and closes the shop screen. On the
 * first ShopItemsReceived event it unsubscribes and creates one view per item through
 * ShopItemCreator. The views are kept so that localized prices can be applied to them when the
 * real-money store initializes. Four buttons open the shop scrolled to one of two positions, and
 * the close button and the back button return to the lobby. The controller registers with the back
 * button service on each show and unregisters on close.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.BackButton;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Services;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Scenes.Shop {
    public class ShopController : MonoBehaviour, IBackButtonHandler {
        /// <summary>
        /// These views come from the first items delivery; they are matched to store descriptions
        /// by Info.Id.
        /// </summary>
        private readonly List<ShopItemViewBase> _shopItems = new List<ShopItemViewBase>();

        [SerializeField]
        private ScrollRect _scrollRect;
        [SerializeField]
        private Button _showOnSoftButton;
        [SerializeField]
        private Button _showOnHardButton;
        [SerializeField]
        private Button _showOnSoftTilesButton;
        [SerializeField]
        private Button _showOnHardTilesButton;
        [SerializeField]
        private Button _closeButton;

        private IBackButtonService _backButtonService;
        private ScreenManager _screenManager;
        private IShopDataProvider _shopDataProvider;
        private IRealMoneyStoreService _realMoneyStoreService;
        private ShopItemCreator _factory;

        public string BackButtonHandlerId {
            get { return "shop"; }
        }

        [Inject]
        private void Init(IBackButtonService backButtonService, ScreenManager screenManager, IShopDataProvider shopDataProvider, IRealMoneyStoreService realMoneyStoreService, ShopItemCreator factory) {
            _factory = factory;
            _shopDataProvider = shopDataProvider;
            _backButtonService = backButtonService;
            _screenManager = screenManager;
            _realMoneyStoreService = realMoneyStoreService;
            _shopDataProvider.ShopItemsReceived += OnItemsReceived;
            _realMoneyStoreService.StoreInitialized += OnRealMoneyStoreServiceStoreInitialized;

            // Each tile button shares its handler with the matching plain button, so both open the
            // shop at the same scroll position.
            _showOnSoftButton.onClick.AddListener(ShowOnSoftHandler);
            _showOnHardButton.onClick.AddListener(ShowOnHardHandler);
            _showOnSoftTilesButton.onClick.AddListener(ShowOnSoftHandler);
            _showOnHardTilesButton.onClick.AddListener(ShowOnHardHandler);
            _closeButton.onClick.AddListener(CloseHandler);
        }

        private void OnDestroy() {
            _shopDataProvider.ShopItemsReceived -= OnItemsReceived;
            _realMoneyStoreService.StoreInitialized -= OnRealMoneyStoreServiceStoreInitialized;
            
            _showOnSoftButton.onClick.RemoveListener(ShowOnSoftHandler);
            _showOnHardButton.onClick.RemoveListener(ShowOnHardHandler);
            _showOnSoftTilesButton.onClick.RemoveListener(ShowOnSoftHandler);
            _showOnHardTilesButton.onClick.RemoveListener(ShowOnHardHandler);
            _closeButton.onClick.RemoveListener(CloseHandler);
        }

        /// <summary>
        /// If the store initializes before the items arrive, the list is empty and no localized
        /// price is applied.
        /// </summary>
        private void OnRealMoneyStoreServiceStoreInitialized(object sender, StoreInitializedEventArgs e) {
            foreach (var description in e.ShopItemsDescriptions) {
                // SingleOrDefault throws if two views share an Id. Descriptions with no matching
                // view are skipped.
                var shopItemViewBase = _shopItems.SingleOrDefault(item => item.Data.Info.Id == description.Id);
                if (shopItemViewBase != null) {
                    shopItemViewBase.SetLocalizedPrice(description.LocalizedPriceString);
                }
            }
        }

        private void OnItemsReceived(object sender, ShopItemsReceivedArgs e) {
            // Unsubscribing here means only the first delivery builds views; later deliveries are
            // ignored by this controller.
            _shopDataProvider.ShopItemsReceived -= OnItemsReceived;

            _shopItems.Clear();
            foreach (var item in e.Items) {
                _shopItems.Add(_factory.CreateItem(item));
            }
        }

        private void Show() {
			// Registration happens on every show; CloseHandler undoes it.
			_backButtonService.Register(this);
            _screenManager.Show(GameScreen.Shop);
        }
        
        private void CloseHandler() {
            _screenManager.Show(GameScreen.Lobby);
            _backButtonService.UnRegister(this);
        }
		
        public void ShowOnSoftHandler() {
            Show();
            // The scroll position is set after the screen is shown; 0.56 is a normalized
            // horizontal offset along the content.
            _scrollRect.horizontalNormalizedPosition = 0.56f;
        }

        public void ShowOnHardHandler() {
            Show();
            // A value of 0 scrolls to the left end of the content.
            _scrollRect.horizontalNormalizedPosition = 0f;
        }

        /// <summary>
        /// The back button behaves exactly like the close button.
        /// </summary>
        public void OnBackButtonPressed() {
            CloseHandler();
        }
    }
}
