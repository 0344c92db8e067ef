/*
 * Sends a purchase receipt for one of four stores to the web service's checkout endpoint. Each
 * public method fills a CheckoutRequest with the current auth token, the product id and that
 * store's receipt fields, then passes it to Checkout with a store name. Checkout POSTs the request
 * as JSON in a coroutine on the AsyncProcessor. The caller's handlers go straight to the request,
 * so the outcome is reported only through them and nothing is stored here.
 */
using System;
using Assets.Scripts.Configuration;
using Assets.Scripts.Errors.Exceptions;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Utils;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.Network.DataProviders
{
    /// <summary>
    /// Posts a store's receipt to the web service, which credits the item when it accepts the
    /// receipt (200) and refuses it otherwise.
    /// </summary>
    public class StoreCheckoutProvider : IStoreCheckoutProvider
    {
        private readonly AsyncProcessor _asyncProcessor;
        private readonly IBuildConfig _buildConfig;
        private readonly IAuthService _authService;

        public StoreCheckoutProvider(AsyncProcessor asyncProcessor, IBuildConfig buildConfig, IAuthService authService)
        {
            _asyncProcessor = asyncProcessor;
            _buildConfig = buildConfig;
            _authService = authService;
        }

        /// <summary>
        /// Google, App Store and Facebook all send their receipt as purchaseToken. Only the Amazon
        /// method sends receiptId and amazonUserId instead.
        /// </summary>
        public void GoogleStoreCheckout(string productId, string purchaseToken, Action resultHandler, Action<GameWebRequestException> errorHandler)
        {
            // The token is read at call time, so a checkout started after a new login carries the
            // new identity.
            Checkout("google", new CheckoutRequest(_authService.Token, productId) { purchaseToken = purchaseToken }, resultHandler, errorHandler);
        }

        public void AppStoreCheckout(string productId, string purchaseToken, Action resultHandler, Action<GameWebRequestException> errorHandler)
        {
            Checkout("appstore", new CheckoutRequest(_authService.Token, productId) { purchaseToken = purchaseToken }, resultHandler, errorHandler);
        }

        public void FacebookStoreCheckout(string productId, string purchaseToken, Action resultHandler, Action<GameWebRequestException> errorHandler)
        {
            Checkout("facebook", new CheckoutRequest(_authService.Token, productId) { purchaseToken = purchaseToken }, resultHandler, errorHandler);
        }

        public void AmazonAppStoreCheckout(string productId, string receiptId, string amazonUserId, Action resultHandler, Action<GameWebRequestException> errorHandler)
        {
            Checkout("amazon", new CheckoutRequest(_authService.Token, productId) { receiptId = receiptId, amazonUserId = amazonUserId }, resultHandler, errorHandler);
        }

        /// <summary>
        /// The store name becomes the last path segment: "amazon" gives
        /// {WebServicesBaseUrl}/store/checkout/amazon.
        /// </summary>
        private void Checkout(string store, CheckoutRequest checkoutRequest, Action resultHandler, Action<GameWebRequestException> errorHandler)
        {
            var url = $"{_buildConfig.WebServicesBaseUrl}/store/checkout/{store}";
            Debug.LogFormat("Sending STORE CHECKOUT of {0} for user = {1}, url = {2}", checkoutRequest.productId, checkoutRequest.identityId, url);

            var request = GameWebRequest.Post(url, JsonConvert.SerializeObject(checkoutRequest), null, _buildConfig);
            // Returns before the server answers; resultHandler or errorHandler runs later, from
            // the coroutine.
            _asyncProcessor.StartCoroutine(request.StartRequest(resultHandler, errorHandler));
        }

        /// <summary>
        /// Json.NET writes these lowercase names unchanged as the JSON keys of the request body;
        /// fields a store does not use stay null.
        /// </summary>
        private class CheckoutRequest
        {
            /// <summary>
            /// Filled with the auth token, the same value the statistic request sends as
            /// identityId.
            /// </summary>
            public string identityId { get; set; }
            public string productId { get; set; }
            public string purchaseToken { get; set; }
            public string receiptId { get; set; }
            public string amazonUserId { get; set; }

            public CheckoutRequest(string identityId, string productId)
            {
                this.identityId = identityId;
                this.productId = productId;
            }
        }
    }
}
