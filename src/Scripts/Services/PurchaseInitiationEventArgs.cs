using System;

namespace Assets.Scripts.Services
{
    /// <summary>
    /// Carries the product a real-money purchase was started for.
    /// </summary>
    public class PurchaseInitiationEventArgs : EventArgs
    {
        public string ProductId { get; private set; }

        public PurchaseInitiationEventArgs(string productId)
        {
            ProductId = productId;
        }
    }
}
