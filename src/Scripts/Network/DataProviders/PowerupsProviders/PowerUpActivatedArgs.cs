/*
 * Event arguments that name a single power-up, set once in the constructor and read-only
 * afterwards.
 */
using Assets.Scripts.Domain;
using System;

namespace Assets.Scripts.Network.DataProviders.PowerupsProviders
{
    public class PowerUpActivatedArgs : EventArgs
    {
        public PowerUp PowerUp { get; private set; }

        public PowerUpActivatedArgs(PowerUp powerUp)
        {
            PowerUp = powerUp;
        }
    }
}
