/*
 * Leaderboard request with the provider's four parameters, results reported through an event, plus
 * a call to clear cached data.
 */
using System;
using Assets.Scripts.Leaderboard.Model;

namespace Assets.Scripts.Leaderboard.Services
{
    public interface ILeaderboardService
    {
        event EventHandler<LeaderboardInfoReceivedArgs> LeaderboardDataAvailable;

        void GetLeaderboardData(string lang, string region, StatisticType statisticType, PeriodType periodType);

        void ClearCachedData();
    }
}
