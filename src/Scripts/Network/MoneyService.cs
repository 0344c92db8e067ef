/*
 * Holds the player's soft and hard currency. The balance is loaded from each received user profile
 * and lowered locally by Purchase. Every change raises MoneyChanged with an out-of-money flag.
 * Crossing the threshold, which is the cheapest soft price of a public arena, raises
 * OutOfMoneyThresholdReached or OutOfMoneyThresholdCleared.
 */
using System;
using System.Linq;
using Assets.Scripts.Domain;
using Assets.Scripts.Network.DataProviders;
using JetBrains.Annotations;

namespace Assets.Scripts.Network
{
    [UsedImplicitly]
    public class MoneyService : IMoneyService
    {
        private IAsyncUserInfoProvider _userInfoProvider;
        private readonly IResourceService _resourceService;
        /// <summary>
        /// Stays 0 until all resources are received, so until then only a negative soft balance
        /// counts as out of money.
        /// </summary>
        private int _outOfMoneyThreshold;
        /// <summary>
        /// Null until the first check. That check records the state without raising an event, and
        /// later checks raise one only when the state flips.
        /// </summary>
        private bool? _outOfMoneyThresholdReached;

        public MoneyService(IAsyncUserInfoProvider userInfoProvider, IResourceService resourceService)
        {
            _userInfoProvider = userInfoProvider;
            _userInfoProvider.Received += OnProfileReceived;
            _resourceService = resourceService;
            _resourceService.AllResourcesReceived += OnAllResourcesReceived;
        }

        private void OnAllResourcesReceived(object sender, AllResourcesReceivedArgs e)
        {
            // The coins balance is held against the arenas sold for coins (the playoff costs gems). Min throws if
            // there is no such public arena.
            _outOfMoneyThreshold = _resourceService.AllArenas.Where(a => !a.PrivateArena && a.Info.Price.Type == PriceType.Soft).Min(a => a.Info.Price.Amount);
        }

        public void GetMoney()
        {
            // Only requests the profile. The balance and the events follow when the provider
            // raises Received.
            _userInfoProvider.GetUserProfile(false);
        }

        public Money Money { get; private set; }

        /// <summary>
        /// Does nothing until a profile has been received. Any type other than Soft is taken from
        /// gems.
        /// </summary>
        public void Purchase(Price price)
        {
            if (Money == null)
            {
                return;
            }

            if (price.Type == PriceType.Soft)
            {
                // Deducts from the local balance only: 500 soft less a price of 200 leaves 300.
                Money.TotalSoft -= price.Amount;
            }
            else
            {
                Money.TotalHard -= price.Amount;
            }
            OnMoneyChanged(new MoneyReceivedArgs(Money, Money.TotalSoft < _outOfMoneyThreshold));
            CheckOutOfMoneyThreshold(Money);
        }

        private void OnProfileReceived(object sender, UserInfoReceivedArgs e)
        {
            // A new Money replaces the local one, so the profile's values overwrite any amounts
            // Purchase deducted.
            Money = new Money(e.UserInfo.Soft, e.UserInfo.Hard);
            OnMoneyChanged(new MoneyReceivedArgs(Money, Money.TotalSoft < _outOfMoneyThreshold));
            CheckOutOfMoneyThreshold(Money);
        }

        private void CheckOutOfMoneyThreshold(Money money)
        {
            // With a threshold of 100, a balance going from 150 to 80 raises Reached, and from 80
            // to 120 raises Cleared. Going from 150 to 120 raises nothing.
            var currentStatus = money.TotalSoft < _outOfMoneyThreshold;

            if (_outOfMoneyThresholdReached == null)
            {
                _outOfMoneyThresholdReached = currentStatus;
                return;
            }

            if (currentStatus == _outOfMoneyThresholdReached)
            {
                return;
            }

            _outOfMoneyThresholdReached = currentStatus;
            if (currentStatus)
            {
                OnOutOfMoneyThresholdReached(EventArgs.Empty);
            }
            else
            {
                OnOutOfMoneyThresholdCleared(EventArgs.Empty);
            }
        }

        public event EventHandler<MoneyReceivedArgs> MoneyChanged;

        public void Dispose()
        {
            _userInfoProvider.Received -= OnProfileReceived;
        }

        protected virtual void OnMoneyChanged(MoneyReceivedArgs e)
        {
            var handler = MoneyChanged;
            if (handler != null) handler(this, e);
        }

        public event EventHandler OutOfMoneyThresholdReached;
        public event EventHandler OutOfMoneyThresholdCleared;

        private void OnOutOfMoneyThresholdCleared(EventArgs e)
        {
            var handler = OutOfMoneyThresholdCleared;
            if (handler != null) handler(this, e);
        }

        private void OnOutOfMoneyThresholdReached(EventArgs e)
        {
            var handler = OutOfMoneyThresholdReached;
            if (handler != null) handler(this, e);
        }
    }
}
