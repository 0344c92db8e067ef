/*
 * Event data carrying the shop item descriptions delivered when the store finishes initialising;
 * the array is stored as passed in.
 */
using System;
using Assets.Scripts.Domain;

namespace Assets.Scripts.Services
{
    public class StoreInitializedEventArgs : EventArgs
    {
        public ShopItemDescription[] ShopItemsDescriptions { get; private set; }

        public StoreInitializedEventArgs(ShopItemDescription[] shopItemsDescriptions)
        {
            ShopItemsDescriptions = shopItemsDescriptions;
        }
    }
}
