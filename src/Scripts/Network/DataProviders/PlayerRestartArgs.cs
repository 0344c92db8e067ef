/*
 * Event data carrying a player id string, set in the constructor and read-only.
 */
using System;
using Assets.Scripts.Domain;

namespace Assets.Scripts.Network.DataProviders
{
    public class PlayerRestartArgs : EventArgs
    {
        public string PlayerId { get; private set; }
        
        public PlayerRestartArgs(string playerId)
        {
            PlayerId = playerId;
        }
    }
}
