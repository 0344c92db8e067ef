/*
 * Event payload carrying the combined result of a full resource load: the player's resources,
 * every game resource, the shop items and the player's active tile, each set once in the
 * constructor.
 */
using System;
using Assets.Scripts.Domain.Dto.Resources;

namespace Assets.Scripts.Network.DataProviders
{
    public class AllResourcesReceivedArgs : EventArgs
    {
        public ResourceBase[] PlayerResources { get; private set; }
        public ResourceBase[] GameResources { get; private set; }
        public ConsumableResource[] ShopResources { get; private set; }
        /// <summary>
        /// Can be null when none of the owned tiles matches the active id.
        /// </summary>
        public TileResourceDto ActiveTile { get; private set; }


        public AllResourcesReceivedArgs(ResourceBase[] playerResources, ResourceBase[] gameResources, ConsumableResource[] shopResources, TileResourceDto activeTile)
        {
            PlayerResources = playerResources;
            GameResources = gameResources;
            ShopResources = shopResources;
            ActiveTile = activeTile;
        }
    }
}
