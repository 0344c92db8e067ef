/*
 * Validates a receipt for a purchase, returning a bool, with a Validated event.
 */
using Assets.Scripts.Domain;
using System;

namespace Assets.Scripts.Services
{
    public interface IRealMoneyStoreReceiptValidator
    {
        event EventHandler<PurchaseValidationEventArgs> Validated;

        bool Validate(string receipt, Purchase purchase);
    }
}
