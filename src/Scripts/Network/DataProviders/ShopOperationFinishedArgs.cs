using System;
using Assets.Scripts.Domain.Dto.Resources;

namespace Assets.Scripts.Network.DataProviders
{
    /// <summary>
    /// Carries the resource of a finished shop operation and how it ended.
    /// </summary>
    public class ShopOperationFinishedArgs : EventArgs
    {
        public ResourceBase Resource { get; private set; }
        public ShopOperationResult Result { get; private set; }

        public ShopOperationFinishedArgs(ResourceBase resource, ShopOperationResult result)
        {
            Resource = resource;
            Result = result;
        }
    }
}
