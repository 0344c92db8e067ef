/*
 * Mirrors the player's soft and hard currency totals from the money service into two animated
 * counters. The first MoneyChanged event after injection sets both counters without animation. The
 * handler then swaps itself for one that animates every later change, so the opening balance is
 * not animated from whatever value the counter held before. Either counter may be left unassigned
 * and is then skipped.
 */
namespace Assets.Scripts.Scenes
{
    using Assets.Scripts.Network;
    using Assets.Scripts.UI;
    using UnityEngine;
    using Zenject;

    public class MoneyViewController : MonoBehaviour
    {
        [SerializeField]
        private AnimatedValueController _softValueController;

        [SerializeField]
        private AnimatedValueController _hardValueController;

        private IMoneyService _moneyService;

        [Inject]
        public void Init(IMoneyService moneyService)
        {
            this._moneyService = moneyService;
            this._moneyService.MoneyChanged += this.OnMoneyInitialized;
        }

        private void OnMoneyInitialized(object sender, MoneyReceivedArgs e)
        {
            if (this._softValueController != null)
            {
                this._softValueController.NotAnimatedValue = e.Money.TotalSoft;
            }

            if (this._hardValueController != null)
            {
                this._hardValueController.NotAnimatedValue = e.Money.TotalHard;
            }

            // Swapping handlers inside the first callback makes the non-animated path run only
            // once per injection.
            this._moneyService.MoneyChanged -= this.OnMoneyInitialized;
            this._moneyService.MoneyChanged += this.OnMoneyUpdated;
        }

        private void OnMoneyUpdated(object sender, MoneyReceivedArgs e)
        {
            if (this._softValueController != null)
            {
                this._softValueController.Value = e.Money.TotalSoft;
            }

            if (this._hardValueController != null)
            {
                this._hardValueController.Value = e.Money.TotalHard;
            }
        }

        /// <summary>
        /// Detaches both handlers because which one is attached depends on whether a MoneyChanged
        /// event has arrived yet; the null check covers destruction before injection.
        /// </summary>
        private void OnDestroy()
        {
            if (this._moneyService == null)
            {
                return;
            }

            this._moneyService.MoneyChanged -= this.OnMoneyUpdated;
            this._moneyService.MoneyChanged -= this.OnMoneyInitialized;

            this._moneyService = null;
        }
    }
}
