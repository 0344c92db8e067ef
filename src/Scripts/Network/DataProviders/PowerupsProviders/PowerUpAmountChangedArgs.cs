/*
 * Event arguments for a change in the amount of one power-up, with both the new and the previous
 * amount. All values are set once in the constructor.
 */
using System;
using Assets.Scripts.Domain;

namespace Assets.Scripts.Network.DataProviders.PowerupsProviders
{
    public class PowerUpAmountChangedArgs : EventArgs
    {
        public PowerUp PowerUp { get; private set; }
        public int CurrentAmount { get; private set; }
        public int OldAmount { get; private set; }

        public PowerUpAmountChangedArgs(PowerUp powerUp, int currentAmount, int oldAmount)
        {
            PowerUp = powerUp;
            CurrentAmount = currentAmount;
            OldAmount = oldAmount;
        }
    }
}
