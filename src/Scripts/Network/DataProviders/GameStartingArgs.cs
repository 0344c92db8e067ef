/*
 * Event data carrying a GameDescription, set once in the constructor and read-only to subscribers.
 */
using System;
using Assets.Scripts.Domain;

namespace Assets.Scripts.Network.DataProviders
{
    public class GameStartingArgs : EventArgs
    {
        public GameDescription GameDescription { get; private set; }

        public GameStartingArgs(GameDescription gameDescription)
        {
            GameDescription = gameDescription;
        }
    }
}
