/*
 * Requests user statistics for a language and reports them through an event. It exposes a
 * UserStatistic with an availability flag.
 */
using Assets.Scripts.Domain;
using System;

namespace Assets.Scripts.Network.DataProviders
{
    public interface IStatisticDataProvider : IApiDataProvider
    {
        event EventHandler<StatisticDataReceivedArgs> StatisticReceived;

        void GetStatistic(string lang);

        bool UserStatisticAvailable { get; }

        UserStatistic UserStatistic { get; }
    }
}
