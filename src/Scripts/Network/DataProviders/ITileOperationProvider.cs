/*
 * Extends shop operations with selecting a tile by id, with events for the selection starting and
 * completing.
 */
using Assets.Scripts.Domain.Dto.Resources;
using System;

namespace Assets.Scripts.Network.DataProviders
{
    public interface ITileOperationProvider : IShopOperationService
    {
        void SelectTile(string tileId);

        event EventHandler<TileSelectedArgs> TileSelectingStarted;

        event EventHandler<TileSelectedArgs> TileSelected;
    }
}
