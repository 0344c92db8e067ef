// Stand-in for the app store's in-app billing (no app store here): products get localized prices; a purchase answers unpaid (cancelled) unless a test's own call sets it to answer paid with a receipt.
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;

namespace InAppBilling
{
    /// <summary>
    /// A product as the store lists it, with its price in the player's currency.
    /// </summary>
    public class BillingProduct
    {
        public string Id;
        public decimal Price;
        public string CurrencyCode;
        public string LocalizedPriceString;
    }

    /// <summary>
    /// The store's answer to a purchase. Receipt is null when the purchase was not paid.
    /// </summary>
    public class BillingAnswer
    {
        public bool Paid;
        public string ProductId;
        public string TransactionId;
        public string Receipt;
    }

    /// <summary>
    /// The receipt the store hands over for a paid purchase, as JSON. Payload is the purchase token
    /// (the receipt id for the amazon store); UserId is the store's user.
    /// </summary>
    public class BillingReceipt
    {
        public string Store;
        public string TransactionId;
        public string Payload;
        public string UserId;
    }

    public static class BillingStore
    {
        private const string StandInUserId = "standin-user";

        private static readonly Dictionary<string, BillingProduct> _products = new Dictionary<string, BillingProduct>();
        private static bool _answerPaid;
        private static string _paidStore;
        private static string _paidPayload;

        /// <summary>
        /// Lists the products the game sells, each with its price in US dollars as set up in the
        /// store, and answers on the next frame with the localized products, as a store answers later.
        /// </summary>
        public static void Initialize(IDictionary<string, decimal> pricesUsd, Action<BillingProduct[]> onInitialized)
        {
            var products = new List<BillingProduct>();
            foreach (var price in pricesUsd)
            {
                var product = new BillingProduct
                {
                    Id = price.Key,
                    Price = price.Value,
                    CurrencyCode = "USD",
                    LocalizedPriceString = "$" + price.Value.ToString("0.00", CultureInfo.InvariantCulture)
                };
                _products[product.Id] = product;
                products.Add(product);
            }
            UnityEngine.EngineRuntime.OnNextFrame(() => onInitialized(products.ToArray()));
        }

        public static BillingProduct GetProduct(string productId)
        {
            BillingProduct product;
            return productId != null && _products.TryGetValue(productId, out product) ? product : null;
        }

        /// <summary>
        /// Answers at once: unpaid, unless AnswerPaid was called and the product is listed.
        /// </summary>
        public static void Purchase(string productId, Action<BillingAnswer> onAnswer)
        {
            var answer = new BillingAnswer { ProductId = productId };
            if (_answerPaid && GetProduct(productId) != null)
            {
                answer.Paid = true;
                answer.TransactionId = Guid.NewGuid().ToString("N");
                answer.Receipt = JsonConvert.SerializeObject(new BillingReceipt
                {
                    Store = _paidStore,
                    TransactionId = answer.TransactionId,
                    Payload = _paidPayload,
                    UserId = StandInUserId
                });
            }
            UnityEngine.Debug.LogFormat("BillingStore.Purchase: product {0}, paid {1}", productId, answer.Paid);
            onAnswer(answer);
        }

        /// <summary>
        /// For tests: later purchases of listed products answer paid, with a receipt from the given
        /// store (google, appstore, facebook or amazon) carrying the given purchase token.
        /// </summary>
        public static void AnswerPaid(string store, string purchaseToken)
        {
            _answerPaid = true;
            _paidStore = store;
            _paidPayload = purchaseToken;
        }

        /// <summary>
        /// For tests: back to the default, every purchase answers unpaid.
        /// </summary>
        public static void AnswerUnpaid()
        {
            _answerPaid = false;
            _paidStore = null;
            _paidPayload = null;
        }
    }
}
