/*
 * Holds the player's money, fetches it and purchases at a price. Events cover changes and crossing
 * into or out of an out-of-money threshold.
 */
using Assets.Scripts.Domain;
using System;

namespace Assets.Scripts.Network
{
    public interface IMoneyService
    {
        Money Money { get; }

        void GetMoney();

        void Purchase(Price price);

        event EventHandler<MoneyReceivedArgs> MoneyChanged;

        event EventHandler OutOfMoneyThresholdReached;

        event EventHandler OutOfMoneyThresholdCleared;
    }
}
