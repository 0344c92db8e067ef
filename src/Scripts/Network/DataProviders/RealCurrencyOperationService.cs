/*
 * Runs real-money purchases by bridging the shop data provider and the store service to the app's
 * shop events. The first shop list received sets up in-app purchasing for its paid items. Buy
 * announces the purchase and hands the product id to the store. The outcome arrives later through
 * the store's PurchaseValidated event, which becomes ShopOperationFinished and, on success, also
 * ShopItemBought. The resource service maps the validated product id back to a resource for those
 * events.
 */
using System;
using System.Linq;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Services;

namespace Assets.Scripts.Network.DataProviders
{
    public class RealCurrencyOperationService : IRealCurrencyOperationService
    {
        #region Fields

        private readonly IRealMoneyStoreService _realMoneyStoreService;
        private readonly IShopDataProvider _shopDataProvider;
        private readonly IResourceService _resourceService;

        #endregion

        #region Events

        public event EventHandler<ShopItemBoughtArgs> ShopItemBought;
        public event EventHandler<ShopItemBoughtArgs> StartingBuyOperation;
        public event EventHandler<ShopOperationFinishedArgs> ShopOperationFinished;
        #endregion

        #region Constructors

        public RealCurrencyOperationService(IRealMoneyStoreService realMoneyStoreService, IShopDataProvider shopDataProvider,
                                            IResourceService resourceService)
        {
            _realMoneyStoreService = realMoneyStoreService;
            // Every validation result from the store flows through OnPurchaseValidated while this
            // subscription is in place.
            _realMoneyStoreService.PurchaseValidated += OnPurchaseValidated;

            _shopDataProvider = shopDataProvider;
            _shopDataProvider.ShopItemsReceived += OnShopDataItemReceived;

            _resourceService = resourceService;
        }

        #endregion

        #region Implementation of IShopOperationService

        public void Buy(ResourceBase resource)
        {
            // StartingBuyOperation fires before the store is asked, so listeners can show
            // progress. Buy itself returns with no result.
            OnStartingBuyOperation(new ShopItemBoughtArgs(resource));
            _realMoneyStoreService.InitiatePurchase(resource.Info.Id);
        }

        #endregion

        #region Event handlers

        private void OnShopDataItemReceived(object sender, ShopItemsReceivedArgs e)
        {
            // Only items with a positive USD price are registered; for example, items priced 0 and
            // 4.99 register just the second. The handler then detaches, so later shop lists do not
            // initialize purchasing again.
            _realMoneyStoreService.InitializeIAP(e.Items.Where(i => i.PriceUsd > 0).Select(i => i.Info.Id));
            _shopDataProvider.ShopItemsReceived -= OnShopDataItemReceived;
        }

        private void OnPurchaseValidated(object sender, PurchaseValidationEventArgs e)
        {
            var resource = _resourceService.GetResourceById(e.ProductId);
            // Any validation result other than PurchaseConfirmed maps to Error.
            var operationResult = e.Result == PurchaseValidationRusult.PurchaseConfirmed ? ShopOperationResult.Bought : ShopOperationResult.Error;
            // ShopOperationFinished fires for every validation result and comes before
            // ShopItemBought, so listeners of both see the finish first.
            OnShopOperationFinished(new ShopOperationFinishedArgs(resource, operationResult));
            if (e.Result == PurchaseValidationRusult.PurchaseConfirmed)
                OnShopItemBought(new ShopItemBoughtArgs(resource));
        }

        #endregion

        #region Event dispatchers

        protected virtual void OnStartingBuyOperation(ShopItemBoughtArgs e)
        {
            StartingBuyOperation?.Invoke(this, e);
        }
        protected virtual void OnShopItemBought(ShopItemBoughtArgs e)
        {
            ShopItemBought?.Invoke(this, e);
        }

        #endregion

        #region cleanup

        /// <summary>
        /// Detaches both handlers that the constructor and the shop subscription attached.
        /// </summary>
        private void OnDestroy()
        {
            _realMoneyStoreService.PurchaseValidated -= OnPurchaseValidated;
            _shopDataProvider.ShopItemsReceived -= OnShopDataItemReceived;
        }
        #endregion

        protected virtual void OnShopOperationFinished(ShopOperationFinishedArgs e)
        {
            ShopOperationFinished?.Invoke(this, e);
        }
    }
}
