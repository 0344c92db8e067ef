/*
 * Checks out store purchases, with one method per store. Each method takes a product id and store
 * proof, and it reports through callbacks rather than events: a parameterless resultHandler, or an
 * errorHandler given a GameWebRequestException.
 */
using Assets.Scripts.Errors.Exceptions;
using System;

namespace Assets.Scripts.Network.DataProviders
{
    /// <summary>
    /// Interface for providing store checkout from server.
    /// </summary>
    public interface IStoreCheckoutProvider : IApiDataProvider
    {
        void GoogleStoreCheckout(
            string productId,
            string purchaseToken,
            Action resultHandler,
            Action<GameWebRequestException> errorHandler);

        void AppStoreCheckout(
            string productId,
            string purchaseToken,
            Action resultHandler,
            Action<GameWebRequestException> errorHandler);

        void FacebookStoreCheckout(
            string productId,
            string purchaseToken,
            Action resultHandler,
            Action<GameWebRequestException> errorHandler);

        /// <summary>
        /// Amazon takes a receipt id and an Amazon user id instead of the single purchase token
        /// used by the other stores.
        /// </summary>
        void AmazonAppStoreCheckout(
            string productId,
            string receiptId,
            string amazonUserId,
            Action resultHandler,
            Action<GameWebRequestException> errorHandler);
    }
}
