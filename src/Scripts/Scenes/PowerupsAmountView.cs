/*
 * Displays the amount of one configured power-up in an animated counter. Events for other
 * power-ups are ignored. The first event for this power-up sets the number without animation and
 * then swaps in a handler that animates each later change.
 */
namespace Assets.Scripts.Scenes
{
    using Assets.Scripts.Domain;
    using Assets.Scripts.Network.DataProviders.PowerupsProviders;
    using Assets.Scripts.Scenes.MainGame.PowerUps;
    using Assets.Scripts.UI;
    using UnityEngine;
    using Zenject;

    public class PowerupsAmountView : MonoBehaviour
    {
        [SerializeField]
        private AnimatedValueController _amountText;

        [SerializeField]
        private PowerUp _powerUp;

        private IPowerUpsMonitor _powerUpsMonitor;

        [Inject]
        private void Init(IPowerUpsMonitor powerUpsMonitor)
        {
            this._powerUpsMonitor = powerUpsMonitor;
            this._powerUpsMonitor.PowerUpAmountChanged += this.OnPowerUpAmountInitialized;
        }

        private void OnPowerUpAmountInitialized(object sender, PowerUpAmountChangedArgs args)
        {
            // A non-matching event returns before the swap, so the one-time initial handler stays
            // attached until this power-up's own event arrives.
            if (this._powerUp != args.PowerUp)
            {
                return;
            }

            this._amountText.NotAnimatedValue = args.CurrentAmount;

            this._powerUpsMonitor.PowerUpAmountChanged -= this.OnPowerUpAmountInitialized;
            this._powerUpsMonitor.PowerUpAmountChanged += this.OnPowerUpAmountChanged;
        }

        private void OnPowerUpAmountChanged(object sender, PowerUpAmountChangedArgs args)
        {
            if (this._powerUp != args.PowerUp)
            {
                return;
            }

            this._amountText.Value = args.CurrentAmount;
        }

        /// <summary>
        /// Both handlers are removed because either may be attached, depending on whether an event
        /// for this power-up has arrived yet.
        /// </summary>
        private void OnDestroy()
        {
            this._powerUpsMonitor.PowerUpAmountChanged -= this.OnPowerUpAmountChanged;
            this._powerUpsMonitor.PowerUpAmountChanged -= this.OnPowerUpAmountInitialized;
        }
    }
}
