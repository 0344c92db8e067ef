using System;
using Assets.Scripts.Domain.Dto.Resources;

namespace Assets.Scripts.Network.DataProviders
{
    /// <summary>
    /// Carries the resource being bought or just bought.
    /// </summary>
    public class ShopItemBoughtArgs : EventArgs
    {
        public ResourceBase Resource { get; private set; }

        public ShopItemBoughtArgs(ResourceBase resource)
        {
            Resource = resource;
        }
    }
}
