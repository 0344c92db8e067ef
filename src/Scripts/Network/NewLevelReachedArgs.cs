/*
 * Event data for a level-up: the highest new level and the lowest previous level in the batch,
 * plus the summed coin and gem reward.
 */
using System;
using Assets.Scripts.Domain;

namespace Assets.Scripts.Network
{
    public class NewLevelReachedArgs : EventArgs
    {
        public int NewLevel { get; private set; }
        public int OldLevel { get; private set; }
        public Money Money { get; private set; }

        public NewLevelReachedArgs(int newLevel, int oldLevel, Money money)
        {
            NewLevel = newLevel;
            OldLevel = oldLevel;
            Money = money;
        }
    }
}
