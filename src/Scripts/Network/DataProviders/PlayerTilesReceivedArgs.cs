/*
 * Event data carrying a PlayerTilesDto, assigned in the constructor and read-only to subscribers
 * afterwards.
 */
using System;
using Assets.Scripts.Domain.Dto.Resources;

namespace Assets.Scripts.Network.DataProviders
{
    public class PlayerTilesReceivedArgs : EventArgs
    {
        public PlayerTilesDto PlayerTiles { get; private set; }
        
        public PlayerTilesReceivedArgs(PlayerTilesDto playerTiles)
        {
            PlayerTiles = playerTiles;
        }
    }
}
