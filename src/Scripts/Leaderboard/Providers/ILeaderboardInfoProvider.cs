/*
 * Requests leaderboard data by language, region, statistic and period. The method returns nothing,
 * so the result arrives through an event.
 */
using System;
using Assets.Scripts.Leaderboard.Model;

namespace Assets.Scripts.Leaderboard.Providers
{
    public interface ILeaderboardInfoProvider
    {
        event EventHandler<LeaderboardInfoReceivedArgs> LeaderboardInfoReceived;

        void GetLeaderboardInfo(string lang, string region, StatisticType statisticType, PeriodType periodType);
    }
}
