using System;
using Assets.Scripts.Domain.Dto.Resources;

namespace Assets.Scripts.Network.DataProviders
{
    /// <summary>
    /// Carries the items the shop sells.
    /// </summary>
    public class ShopItemsReceivedArgs : EventArgs
    {
        public ConsumableResource[] Items { get; private set; }

        public ShopItemsReceivedArgs(ConsumableResource[] items)
        {
            Items = items;
        }
    }
}
