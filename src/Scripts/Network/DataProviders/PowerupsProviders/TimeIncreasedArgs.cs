/*
 * Event arguments with the number of seconds to add, taken from the server's AddTime
 * acknowledgement.
 */
using System;

namespace Assets.Scripts.Network.DataProviders.PowerupsProviders
{
    public class TimeIncreasedArgs : EventArgs
    {
        public int SecToAdd { get; private set; }

        public TimeIncreasedArgs(int secToAdd)
        {
            SecToAdd = secToAdd;
        }
    }
}
