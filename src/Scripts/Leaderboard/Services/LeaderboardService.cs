/*
 * Serves leaderboard data from an in-memory cache keyed by the request's four filters, and fetches
 * from the provider only on a miss. Either way the result arrives through the
 * LeaderboardDataAvailable event: synchronously inside GetLeaderboardData on a hit, or later when
 * the provider's event fires. Replies are matched to requests purely by arrival order through the
 * key queue.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Leaderboard.Model;
using Assets.Scripts.Leaderboard.Providers;
using Assets.Scripts.Utils;

namespace Assets.Scripts.Leaderboard.Services
{
    public class LeaderboardService : ILeaderboardService
    {
        public event EventHandler<LeaderboardInfoReceivedArgs> LeaderboardDataAvailable;

        private readonly ILeaderboardInfoProvider _leaderboardInfoProvider;
        private readonly MemoryCache<LeaderboardInfo> _cache = new MemoryCache<LeaderboardInfo>(100);

        /// <summary>
        /// The keys of the misses still waiting for a reply, in the order they were requested;
        /// each reply takes the oldest.
        /// </summary>
        private readonly Queue<string> _requestKeys = new Queue<string>();

        public LeaderboardService(ILeaderboardInfoProvider leaderboardInfoProvider)
        {
            _leaderboardInfoProvider = leaderboardInfoProvider;
            _leaderboardInfoProvider.LeaderboardInfoReceived += OnLeaderboardInfoReceived;
        }

        private void OnLeaderboardInfoReceived(object sender, LeaderboardInfoReceivedArgs e)
        {
            // A failed fetch (null Info) caches nothing, but the null is still passed on to
            // listeners.
            var requestKey = _requestKeys.Dequeue();
            if (e.Info != null)
            {
                _cache.Set(requestKey, e.Info);
            }
            
            OnLeaderboardDataAvailable(new LeaderboardInfoReceivedArgs(e.Info));
        }

        public void GetLeaderboardData(string lang, string region,StatisticType statisticType, PeriodType periodType)
        {
            LeaderboardInfo info;
            // A hit raises the event before this method returns, so listeners must subscribe
            // before calling.
            if (_cache.TryGet(GetCacheKey(lang, region, statisticType, periodType), out info))
            {
                OnLeaderboardDataAvailable(new LeaderboardInfoReceivedArgs(info));
            }
            else
            {
                // The key is queued before the request starts, so it is already waiting even if
                // the provider answers at once; two misses on one key both fetch.
                _requestKeys.Enqueue(GetCacheKey(lang, region, statisticType, periodType));
                _leaderboardInfoProvider.GetLeaderboardInfo(lang, region, statisticType, periodType);
            }
        }

        public void ClearCachedData()
        {
            // Only cached replies are dropped; keys of requests still in flight stay queued, and
            // their replies are cached on arrival.
            _cache.Clear();
        }

        private void OnLeaderboardDataAvailable(LeaderboardInfoReceivedArgs args)
        {
            var handler = LeaderboardDataAvailable;
            if (handler != null) handler(this, args);
        }

        private static string GetCacheKey(string lang, string region, StatisticType statisticType, PeriodType periodType)
        {
            // Enums render by member name, e.g. "en_eu_Gold_Week".
            return $"{lang}_{region}_{statisticType}_{periodType}";
        }
    }
}
