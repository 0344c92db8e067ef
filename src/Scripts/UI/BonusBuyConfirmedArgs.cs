/*
 * Event arguments carrying the power-up pack whose purchase was confirmed, fixed at construction.
 */
using System;
using Assets.Scripts.Domain;

namespace Assets.Scripts.UI
{
    public class BonusBuyConfirmedArgs : EventArgs
    {
        public PowerUpPack PowerUpPack { get; private set; }

        public BonusBuyConfirmedArgs(PowerUpPack powerUpPack)
        {
            PowerUpPack = powerUpPack;
        }
    }
}
