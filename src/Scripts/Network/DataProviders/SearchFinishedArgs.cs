/*
 * Event arguments for StopSearchPlayers, carrying the game description sent with that event. They
 * are read-only after construction.
 */
using System;
using Assets.Scripts.Domain;

namespace Assets.Scripts.Network.DataProviders
{
    public class SearchFinishedArgs : EventArgs
    {
        #region Properties

        public GameDescription GameDescription { get; private set; }

        #endregion

        #region Constructors

        public SearchFinishedArgs(GameDescription gameDescription)
        {
            GameDescription = gameDescription;
        }

        #endregion
    }
}
