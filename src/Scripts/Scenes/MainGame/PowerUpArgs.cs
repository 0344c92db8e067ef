/*
 * Event data carrying one power-up pack, set once by the constructor and read-only afterward.
 */
using System;
using Assets.Scripts.Domain;

namespace Assets.Scripts.Scenes.MainGame
{
    public class PowerUpArgs : EventArgs
    {
        public PowerUpPack PowerUp { get; private set; }

        public PowerUpArgs(PowerUpPack powerUp)
        {
            PowerUp = powerUp;
        }
    }
}
