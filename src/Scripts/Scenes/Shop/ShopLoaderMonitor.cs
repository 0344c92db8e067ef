/*
 * Invokes an inspector-configured UnityEvent the first time shop items arrive. It then
 * unsubscribes, so later deliveries do not fire it again.
 */
using Assets.Scripts.Network.DataProviders;
using UnityEngine;
using UnityEngine.Events;
using Zenject;

namespace Assets.Scripts.Scenes.Shop {
    public class ShopLoaderMonitor : MonoBehaviour {
        [SerializeField]
        private UnityEvent _onShopLoaded;

        private IShopDataProvider _shopDataProvider;

        [Inject]
        private void Init(IShopDataProvider shopDataProvider) {
            _shopDataProvider = shopDataProvider;
            _shopDataProvider.ShopItemsReceived += OnShopDataLoaded;
        }

        /// <summary>
        /// The handler unsubscribes first, so the event fires at most once per subscription.
        /// </summary>
        private void OnShopDataLoaded(object sender, ShopItemsReceivedArgs e) {
            if (_shopDataProvider != null) {
                _shopDataProvider.ShopItemsReceived -= OnShopDataLoaded;
            }
            // Skips the invoke when no event is assigned.
            if (_onShopLoaded != null) {
                _onShopLoaded.Invoke();
            }
        }
    }
}
