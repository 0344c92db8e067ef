/*
 * Requests shop items, paired with an event carrying the received items.
 */
using System;

namespace Assets.Scripts.Network.DataProviders
{
    public interface IShopDataProvider : IApiDataProvider
    {
        void GetShopItems();

        event EventHandler<ShopItemsReceivedArgs> ShopItemsReceived;
    }
}
