using System;
using Assets.Scripts.Domain;
using Assets.Scripts.Errors.Exceptions;
using Assets.Scripts.Network.DataProviders;
using InAppBilling;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.Services
{
    /// <summary>
    /// Has the web service check a store receipt through the checkout of the store that issued it.
    /// The outcome is raised through Validated: confirmed when the server accepts the receipt,
    /// rejected when it refuses it (4xx), failed otherwise.
    /// </summary>
    public class RealMoneyStoreReceiptValidator : IRealMoneyStoreReceiptValidator
    {
        private readonly IStoreCheckoutProvider _storeCheckoutProvider;

        public event EventHandler<PurchaseValidationEventArgs> Validated;

        public RealMoneyStoreReceiptValidator(IStoreCheckoutProvider storeCheckoutProvider)
        {
            _storeCheckoutProvider = storeCheckoutProvider;
        }

        /// <summary>
        /// Returns false, with Validated raised at once as a failure, when the receipt cannot be
        /// read or names an unknown store; true when it has been sent to the checkout.
        /// </summary>
        public bool Validate(string receipt, Purchase purchase)
        {
            BillingReceipt storeReceipt = null;
            try
            {
                storeReceipt = JsonConvert.DeserializeObject<BillingReceipt>(receipt);
            }
            catch (JsonException ex)
            {
                Debug.LogException(ex);
            }

            var store = storeReceipt?.Store;
            Action onAccepted = () => OnValidated(purchase, store, PurchaseValidationRusult.PurchaseConfirmed);
            Action<GameWebRequestException> onRefused = ex =>
            {
                Debug.LogException(ex);
                OnValidated(purchase, store, ex.ResponseCode / 100 == 4 ? PurchaseValidationRusult.PurchaseRejected : PurchaseValidationRusult.PurchaseFailure);
            };

            switch (store)
            {
                case "google":
                    _storeCheckoutProvider.GoogleStoreCheckout(purchase.ProductId, storeReceipt.Payload, onAccepted, onRefused);
                    return true;
                case "appstore":
                    _storeCheckoutProvider.AppStoreCheckout(purchase.ProductId, storeReceipt.Payload, onAccepted, onRefused);
                    return true;
                case "facebook":
                    _storeCheckoutProvider.FacebookStoreCheckout(purchase.ProductId, storeReceipt.Payload, onAccepted, onRefused);
                    return true;
                case "amazon":
                    _storeCheckoutProvider.AmazonAppStoreCheckout(purchase.ProductId, storeReceipt.Payload, storeReceipt.UserId, onAccepted, onRefused);
                    return true;
                default:
                    Debug.LogErrorFormat("Receipt of {0} cannot be validated: {1}", purchase.ProductId, receipt);
                    OnValidated(purchase, store, PurchaseValidationRusult.PurchaseFailure);
                    return false;
            }
        }

        private void OnValidated(Purchase purchase, string store, PurchaseValidationRusult result)
        {
            Validated?.Invoke(this, new PurchaseValidationEventArgs(purchase.ProductId, store, purchase, result));
        }
    }
}
