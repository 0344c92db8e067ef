/*
 * Returns an integer per power-up, with events for activations and amount changes.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Network.DataProviders.PowerupsProviders;
using System;

namespace Assets.Scripts.Scenes.MainGame.PowerUps
{
    public interface IPowerUpsMonitor
    {
        int GetInfo(PowerUp powerUp);

        event EventHandler<PowerUpActivatedArgs> PowerUpActivated;

        event EventHandler<PowerUpAmountChangedArgs> PowerUpAmountChanged;
    }
}
