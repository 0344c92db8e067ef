using System;

namespace Assets.Scripts.Network
{
    /// <summary>
    /// A null TimeToUnlock means the bonus can be claimed now.
    /// </summary>
    public class BonusInfoArgs : EventArgs
    {
        public TimeSpan? TimeToUnlock { get; private set; }
        public int AvailableAmount { get; private set; }

        public BonusInfoArgs(TimeSpan? timeToUnlock, int availableAmount)
        {
            TimeToUnlock = timeToUnlock;
            AvailableAmount = availableAmount;
        }
    }
}
