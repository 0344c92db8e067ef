/*
 * Event data carrying the GamePlayerInfo of a connected player, set once in the constructor.
 */
using System;
using Assets.Scripts.Domain;

namespace Assets.Scripts.Network.DataProviders
{
    public class PlayerConnectedArgs : EventArgs
    {
        public GamePlayerInfo PlayerInfo { get; private set; }
        
        public PlayerConnectedArgs(GamePlayerInfo playerInfo)
        {
            PlayerInfo = playerInfo;
        }
    }
}
