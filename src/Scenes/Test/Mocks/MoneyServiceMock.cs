/*
 * Fake money service with a constant balance of 50 soft and 5 hard. GetMoney raises MoneyChanged
 * synchronously with that value and a false flag, and Purchase leaves the balance unchanged.
 */
using System;
using Assets.Scripts.Domain;
using Assets.Scripts.Errors;
using Assets.Scripts.Errors.Exceptions;
using Assets.Scripts.Network;

namespace Assets.Scenes.Test.Mocks
{
    public class MoneyServiceMock : IMoneyService
    {
        /// <summary>
        /// Each read builds a new Money instance with the same amounts, so callers never share one
        /// object.
        /// </summary>
        public Money Money => new Money(50, 5);

        public void GetMoney()
        {
            OnMoneyReceived(new MoneyReceivedArgs(Money, false));
        }

        public void Purchase(Price price)
        {
        }

        public event EventHandler<MoneyReceivedArgs> MoneyChanged;
        public event EventHandler OutOfMoneyThresholdReached;
        public event EventHandler OutOfMoneyThresholdCleared;

        protected virtual void OnMoneyReceived(MoneyReceivedArgs e)
        {
            EventHandler<MoneyReceivedArgs> handler = MoneyChanged;
            handler?.Invoke(this, e);
        }
    }
}
