/*
 * Fakes the leaderboard request with a coroutine run on the supplied AsyncProcessor. The coroutine
 * waits half a second and then raises LeaderboardInfoReceived with the shared
 * TestUtils.LeaderboardInfo, so listeners get a delayed reply, as from a real request.
 */
using System;
using System.Collections;
using Assets.Scripts.Leaderboard.Model;
using Assets.Scripts.Leaderboard.Providers;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Test.Fakes
{
    public class FakeLeaderboardInfoProvider : ILeaderboardInfoProvider
    {
        private readonly AsyncProcessor _asyncProcessor;

        public FakeLeaderboardInfoProvider(AsyncProcessor asyncProcessor)
        {
            _asyncProcessor = asyncProcessor;
        }
        public event EventHandler<LeaderboardInfoReceivedArgs> LeaderboardInfoReceived;

        /// <summary>
        /// The four filter arguments are only logged; the same result comes back whatever they
        /// hold.
        /// </summary>
        public void GetLeaderboardInfo(string lang, string region, StatisticType statisticType, PeriodType periodType)
        {
            Debug.LogFormat("FakeLeaderboardInfoProvider: GetLeaderboardInfo({0}, {1}, {2}, {3})", lang, region, statisticType, periodType);
            _asyncProcessor.StartCoroutine(DoGetLeaderboardInfo());
        }

        private IEnumerator DoGetLeaderboardInfo()
        {
            // The event fires on a later frame after the delay, so callers get control back before
            // any listener runs.
            yield return new WaitForSeconds(0.5f);

            var args = new LeaderboardInfoReceivedArgs(TestUtils.LeaderboardInfo);

            OnReceived(args);
        }

        protected virtual void OnReceived(LeaderboardInfoReceivedArgs e)
        {
            var handler = LeaderboardInfoReceived;
            handler?.Invoke(this, e);
        }
    }
}
