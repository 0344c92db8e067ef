using System;

namespace Assets.Scripts.Scenes.Shop
{
    /// <summary>
    /// Provider of information about power ups and power up packs.
    /// </summary>
    public interface IPowerUpPackProvider
    {
        /// <summary>
        /// Get list of available power up tiers.
        /// </summary>
        void GetPowerups();

        /// <summary>
        /// Event which indicates that power up tiers are ready to use.
        /// </summary>
        event EventHandler<PowerUpPacksReceivedArgs> PacksReceived;
    }
}
