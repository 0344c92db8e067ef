/*
 * Real-money store flow: initialize with product ids, initiate a purchase by id, and look up an
 * item description. Events cover initialization, purchase start and validation.
 */
using Assets.Scripts.Domain;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Services
{
    public interface IRealMoneyStoreService
    {
        event EventHandler<StoreInitializedEventArgs> StoreInitialized;

        event EventHandler<PurchaseInitiationEventArgs> PurchaseInitiated;

        event EventHandler<PurchaseValidationEventArgs> PurchaseValidated;

        void InitializeIAP(IEnumerable<string> products);

        void InitiatePurchase(string productId);

        ShopItemDescription GetShopItemDescription(string productId);
    }
}
