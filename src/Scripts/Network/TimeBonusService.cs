/*
 * Claims the hourly bonus through the provider and turns the result into BonusInfoArgs. The args
 * get a null wait time when the bonus has counts, otherwise the time left, together with the bonus
 * price.
 */
using System;
using Assets.Scripts.Network.DataProviders;

namespace Assets.Scripts.Network
{
    public class TimeBonusService : ITimeBonusService
    {
        private readonly IHourlyBonusInfoProvider _bonusProvider;
        public event EventHandler<BonusInfoArgs> BonusInfoReceived;

        public TimeBonusService(IHourlyBonusInfoProvider bonusProvider)
        {
            _bonusProvider = bonusProvider;
        }

        public void GetBonus()
        {
            // Subscribing before the claim catches a result raised synchronously; the handler
            // detaches itself, so each call handles one result.
            _bonusProvider.BonusClaimReceived += OnClaimResultReceived;
            _bonusProvider.DoBonusClaim();
        }

        private void OnClaimResultReceived(object sender, BonusClaimReceivedArgs e)
        {
            _bonusProvider.BonusClaimReceived -= OnClaimResultReceived;
            var time = e.Bonus.TimeToBonus;
            var hasBonus = e.Bonus.Bonus.Counts.Length > 0;
            // Example: empty Counts with a TimeToBonus of 20 minutes gives a 20-minute wait; any
            // counts give null.
            OnBonusInfoReceived(new BonusInfoArgs(hasBonus ? null : (TimeSpan?)time, e.Bonus.Bonus.Info.PriceSC));
        }

        protected virtual void OnBonusInfoReceived(BonusInfoArgs e)
        {
            EventHandler<BonusInfoArgs> handler = BonusInfoReceived;
            if (handler != null) handler(this, e);
        }
    }
}
