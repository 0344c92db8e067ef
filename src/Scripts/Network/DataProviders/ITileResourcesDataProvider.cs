/*
 * Requests all tile resources or only the player's tiles, each request paired with its own result
 * event.
 */
using System;

namespace Assets.Scripts.Network.DataProviders
{
    public interface ITileResourcesDataProvider : IApiDataProvider
    {
        void GetTileResources();

        void GetPlayerTileResources();

        event EventHandler<TileResourcesReceivedArgs> TileResourcesReceived;

        event EventHandler<PlayerTilesReceivedArgs> PlayerTileResourcesReceived;
    }
}
