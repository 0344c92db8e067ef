/*
 * Holds the latest shop item array from the data provider and replaces it on every
 * ShopItemsReceived event. The backing field is static, so all instances share one value. It is
 * null until the first delivery.
 */
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Network.DataProviders;

namespace Assets.Scripts.Scenes.Shop {
    public class ShopItemsCache : IShopItemsCache {
        private IShopDataProvider _shopDataProvider;

        /// <summary>
        /// Because the field is static, a delivery seen by any instance is visible through every
        /// instance.
        /// </summary>
        private static ConsumableResource[] _shopItems;

        public ShopItemsCache(IShopDataProvider shopDataProvider) {
            _shopDataProvider = shopDataProvider;
            _shopDataProvider.ShopItemsReceived += OnItemsReceived;
        }

        private void OnItemsReceived(object sender, ShopItemsReceivedArgs e) {
            ShopItems = e.Items;
        }

        public ConsumableResource[] ShopItems {
            get { return _shopItems; }
            private set { _shopItems = value; }
        }
    }
}
