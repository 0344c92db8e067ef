/*
 * GetPowerups raises PacksReceived with TestUtils.PowerUpPacks synchronously, so handlers run
 * before the call returns. Subscribe first, or the packs go unseen.
 */
using System;
using Assets.Scripts.Scenes.Shop;
using Assets.Scripts.Test;
using UnityEngine;

namespace Assets.Scenes.Test.Mocks
{
    public class PowerUpPackProviderMock : IPowerUpPackProvider
    {
        public void GetPowerups()
        {
            OnPacksReceived(new PowerUpPacksReceivedArgs(TestUtils.PowerUpPacks));
        }

        public event EventHandler<PowerUpPacksReceivedArgs> PacksReceived;

        protected virtual void OnPacksReceived(PowerUpPacksReceivedArgs e)
        {
            PacksReceived?.Invoke(this, e);
        }
    }
}
