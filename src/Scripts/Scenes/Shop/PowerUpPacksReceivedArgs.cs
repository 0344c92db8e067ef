using System;
using Assets.Scripts.Domain;

namespace Assets.Scripts.Scenes.Shop
{
    /// <summary>
    /// Carries the power-up packs on sale.
    /// </summary>
    public class PowerUpPacksReceivedArgs : EventArgs
    {
        public PowerUpPack[] Packs { get; private set; }

        public PowerUpPacksReceivedArgs(PowerUpPack[] packs)
        {
            Packs = packs;
        }
    }
}
