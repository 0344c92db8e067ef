/*
 * Event data holding a tile id; TileOperationProvider sends a null id to signal a failed
 * selection.
 */
using System;

namespace Assets.Scripts.Network.DataProviders
{
    public class TileSelectedArgs : EventArgs
    {
        public string TileId { get; private set; }

        public TileSelectedArgs(string tileId)
        {
            TileId = tileId;
        }
    
    }
}
