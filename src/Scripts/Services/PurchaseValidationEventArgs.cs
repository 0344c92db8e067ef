using System;
using Assets.Scripts.Domain;

namespace Assets.Scripts.Services
{
    /// <summary>
    /// Carries the outcome of validating a real-money purchase, with the store and the purchase.
    /// </summary>
    public class PurchaseValidationEventArgs : EventArgs
    {
        public string ProductId { get; private set; }
        public string StoreId { get; private set; }
        public Purchase Purchase { get; private set; }
        public PurchaseValidationRusult Result { get; private set; }

        public PurchaseValidationEventArgs(string productId, string storeId, Purchase purchase, PurchaseValidationRusult result)
        {
            ProductId = productId;
            StoreId = storeId;
            Purchase = purchase;
            Result = result;
        }
    }
}
