/*
 * Buys a resource, with events for the buy starting, the item being bought and the operation
 * finishing.
 */
using Assets.Scripts.Domain.Dto.Resources;
using System;

namespace Assets.Scripts.Network.DataProviders
{
    public interface IShopOperationService
    {
        event EventHandler<ShopItemBoughtArgs> ShopItemBought;

        event EventHandler<ShopItemBoughtArgs> StartingBuyOperation;

        event EventHandler<ShopOperationFinishedArgs> ShopOperationFinished;

        void Buy(ResourceBase resource);
    }
}
