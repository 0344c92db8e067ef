/*
 * Test double for the power-up monitor. GetInfo reports 33 for every power-up, and both events are
 * declared to satisfy the interface.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Network.DataProviders.PowerupsProviders;
using Assets.Scripts.Scenes.MainGame.PowerUps;
using System;

namespace Assets.Scenes.Test.Mocks
{
    public class PowerupMonitorMock : IPowerUpsMonitor
    {
        public event EventHandler<PowerUpActivatedArgs> PowerUpActivated;
        public event EventHandler<PowerUpAmountChangedArgs> PowerUpAmountChanged;

        public int GetInfo(PowerUp powerUp)
        {
            return 33;
        }
    }
}
