/*
 * Wraps one UserStatistic reply so StatisticDataProvider can pass it to StatisticReceived
 * handlers; the value is fixed at construction.
 */
using System;
using Assets.Scripts.Domain;

namespace Assets.Scripts.Network.DataProviders
{
    /// <summary>
    /// Carries the player's game statistics.
    /// </summary>
    public class StatisticDataReceivedArgs : EventArgs
    {
        public UserStatistic Statistic { get; private set; }

        public StatisticDataReceivedArgs(UserStatistic statistic)
        {
            Statistic = statistic;
        }
    }
}
