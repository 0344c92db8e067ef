using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Network.DataProviders;
using System;

namespace Assets.Scripts.Network
{
    /// <summary>
    /// Tracks which resources the local player owns, and raises ResourceBought when a purchase adds
    /// one.
    /// </summary>
    public interface IResourceOwnershipService
    {
        /// <summary>
        /// Event sent when local player bought new resource.
        /// </summary>
        event EventHandler<ResourceBoughtArgs> ResourceBought;

        /// <summary>
        /// Checks if local player already owns specified resouce.
        /// </summary>
        /// <param name="resourceId">Id of resource to check.</param>
        /// <returns>True if specified resource was bought by local player.</returns>
        bool IsOwn(string resourceId);

        /// <summary>
        /// Provides resource acknowledged by local player.
        /// </summary>
        /// <param name="id">Id of acknowledged resource.</param>
        /// <returns>Specified resource if it was acknowledged by local player; otherwise <c>null</c>.</returns>
        ResourceBase GetResource(string id);
    }
}
