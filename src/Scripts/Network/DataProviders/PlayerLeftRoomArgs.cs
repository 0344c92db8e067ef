/*
 * Event data carrying the LeftPlayerInfo of a player who left a room, set in the constructor.
 */
using System;
using Assets.Scripts.Domain;

namespace Assets.Scripts.Network.DataProviders
{
    public class PlayerLeftRoomArgs : EventArgs
    {
        public LeftPlayerInfo LeftPlayerInfo { get; private set; }
        
        public PlayerLeftRoomArgs(LeftPlayerInfo leftPlayerInfo)
        {
            LeftPlayerInfo = leftPlayerInfo;
        }
    }
}
