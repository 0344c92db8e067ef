/*
 * Carries a balance and an out-of-money flag. MoneyService sets the flag when soft currency is
 * below its threshold.
 */
using System;
using Assets.Scripts.Domain;

namespace Assets.Scripts.Network
{
    public class MoneyReceivedArgs : EventArgs
    {
        public Money Money { get; private set; }
        public bool IsOutOfMoney { get; private set; }

        public MoneyReceivedArgs(Money money, bool isOutOfMoney)
        {
            Money = money;
            IsOutOfMoney = isOutOfMoney;
        }
    }
}
