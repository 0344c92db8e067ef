using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Network.DataProviders;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Network
{
    /// <summary>
    /// Communication point for all applications which need store resource information and events.
    /// </summary>
    public interface IResourceService
    {
        /// <summary>
        /// Request all resource from server.
        /// </summary>
        void LoadAllResources();

        /// <summary>
        /// Event indicated all resource was received from server.
        /// </summary>
        event EventHandler<AllResourcesReceivedArgs> AllResourcesReceived;

        /// <summary>
        /// Provide acknowledged resource by tis Id.
        /// </summary>
        /// <param name="id">Resource id to get.</param>
        /// <returns>Resource information if it was acknowledged; otherwise null.</returns>
        ResourceBase GetResourceById(string id);

        /// <summary>
        /// Provide list of arena resources.
        /// </summary>
        IEnumerable<ArenaResourceDto> AllArenas { get; }
        /// <summary>
        /// All tile resources known to the client, owned or not.
        /// </summary>
        IEnumerable<TileResourceDto> AllTiles { get; }
        /// <summary>
        /// Only the tiles owned by the local player.
        /// </summary>
        IEnumerable<TileResourceDto> PlayerTiles { get; }
    }
}
