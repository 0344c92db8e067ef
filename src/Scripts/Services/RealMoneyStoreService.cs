using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Domain;
using Assets.Scripts.Network.DataProviders;
using InAppBilling;
using UnityEngine;

namespace Assets.Scripts.Services
{
    /// <summary>
    /// The game's side of the app store's in-app billing: lists the real-money products with the
    /// store, buys them there and has the receipts validated. Purchases the store leaves unpaid end
    /// as PurchaseCancelled.
    /// </summary>
    public class RealMoneyStoreService : IRealMoneyStoreService
    {
        private readonly IRealMoneyStoreReceiptValidator _receiptValidator;

        /// <summary>
        /// The US dollar prices the products are set up with in the store, as the catalogue and the
        /// offers give them. Subscribed in the constructor, so they are known before anyone who
        /// depends on this service lists products on the same events.
        /// </summary>
        private readonly Dictionary<string, decimal> _pricesUsd = new Dictionary<string, decimal>();

        public event EventHandler<StoreInitializedEventArgs> StoreInitialized;
        public event EventHandler<PurchaseInitiationEventArgs> PurchaseInitiated;
        public event EventHandler<PurchaseValidationEventArgs> PurchaseValidated;

        public RealMoneyStoreService(IRealMoneyStoreReceiptValidator receiptValidator, IShopDataProvider shopDataProvider, ISpecialOfferProvider specialOfferProvider)
        {
            _receiptValidator = receiptValidator;
            _receiptValidator.Validated += OnReceiptValidated;
            shopDataProvider.ShopItemsReceived += OnShopItemsReceived;
            specialOfferProvider.SpecialOffersReceived += OnSpecialOffersReceived;
        }

        /// <summary>
        /// May be called more than once; each call lists the given products and raises
        /// StoreInitialized with their localized prices.
        /// </summary>
        public void InitializeIAP(IEnumerable<string> products)
        {
            var prices = new Dictionary<string, decimal>();
            foreach (var productId in products)
            {
                decimal priceUsd;
                _pricesUsd.TryGetValue(productId, out priceUsd);
                prices[productId] = priceUsd;
            }

            BillingStore.Initialize(prices, storeProducts =>
            {
                OnStoreInitialized(new StoreInitializedEventArgs(storeProducts.Select(CreateDescription).ToArray()));
            });
        }

        public void InitiatePurchase(string productId)
        {
            OnPurchaseInitiated(new PurchaseInitiationEventArgs(productId));
            BillingStore.Purchase(productId, OnStoreAnswer);
        }

        /// <summary>
        /// Null for a product not listed with the store.
        /// </summary>
        public ShopItemDescription GetShopItemDescription(string productId)
        {
            var product = BillingStore.GetProduct(productId);
            return product == null ? null : CreateDescription(product);
        }

        private void OnStoreAnswer(BillingAnswer answer)
        {
            var product = BillingStore.GetProduct(answer.ProductId);
            var purchase = new Purchase
            {
                ProductId = answer.ProductId,
                TransactionId = answer.TransactionId,
                Currency = product?.CurrencyCode,
                ItemPrice = product?.Price ?? 0,
                ItemPriceFormatted = product?.LocalizedPriceString
            };

            if (!answer.Paid)
            {
                Debug.LogFormat("RealMoneyStoreService: purchase of {0} was not paid", answer.ProductId);
                OnPurchaseValidated(new PurchaseValidationEventArgs(answer.ProductId, null, purchase, PurchaseValidationRusult.PurchaseCancelled));
                return;
            }

            _receiptValidator.Validate(answer.Receipt, purchase);
        }

        private void OnReceiptValidated(object sender, PurchaseValidationEventArgs e)
        {
            OnPurchaseValidated(e);
        }

        private void OnShopItemsReceived(object sender, ShopItemsReceivedArgs e)
        {
            foreach (var item in e.Items.Where(i => i.PriceUsd > 0))
            {
                _pricesUsd[item.Info.Id] = (decimal)item.PriceUsd;
            }
        }

        private void OnSpecialOffersReceived(object sender, SpecialOffersReceivedArgs e)
        {
            foreach (var offer in e.SpecialOffers.items.Where(o => o.item.PriceUsd > 0))
            {
                _pricesUsd[offer.item.Info.Id] = (decimal)offer.item.PriceUsd;
            }
        }

        private static ShopItemDescription CreateDescription(BillingProduct product)
        {
            return new ShopItemDescription
            {
                Id = product.Id,
                LocalizedPriceString = product.LocalizedPriceString
            };
        }

        protected virtual void OnStoreInitialized(StoreInitializedEventArgs e)
        {
            StoreInitialized?.Invoke(this, e);
        }

        protected virtual void OnPurchaseInitiated(PurchaseInitiationEventArgs e)
        {
            PurchaseInitiated?.Invoke(this, e);
        }

        protected virtual void OnPurchaseValidated(PurchaseValidationEventArgs e)
        {
            PurchaseValidated?.Invoke(this, e);
        }
    }
}
