/*
 * Fetches leaderboard data over HTTP and reports every outcome through the LeaderboardInfoReceived
 * event instead of a return value. GetLeaderboardInfo builds a query from the auth token, the
 * caller's locale and region, and the two enum filters. It hands the request to a coroutine on the
 * AsyncProcessor, so the call returns before any reply. Success raises the event with the parsed
 * LeaderboardInfo; failure logs the exception, raises the event with null Info, and registers the
 * error.
 */
using System;
using Assets.Scripts.Configuration;
using Assets.Scripts.Errors;
using Assets.Scripts.Errors.Exceptions;
using Assets.Scripts.Leaderboard.Model;
using Assets.Scripts.Network;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Leaderboard.Providers
{
    public class LeaderboardInfoProvider : ILeaderboardInfoProvider
    {
        private static readonly int TopEntryMaxCount = 100;
        public event EventHandler<LeaderboardInfoReceivedArgs> LeaderboardInfoReceived;

        private readonly AsyncProcessor _asyncProcessor;
        private readonly IAuthService _authService;
        private readonly IBuildConfig _buildConfig;
        private readonly IErrorService _errorService;

        public LeaderboardInfoProvider(
            IAuthService authService, 
            IBuildConfig buildConfig,
            IErrorService errorService, 
            AsyncProcessor asyncProcessor)
        {
            _authService = authService;
            _buildConfig = buildConfig;
            _errorService = errorService;
            _asyncProcessor = asyncProcessor;
        }

        public void GetLeaderboardInfo(string lang, string region, StatisticType statisticType, PeriodType periodType)
        {
            var playerId = _authService.Token;
            var url = _buildConfig.WebServicesBaseUrl;
            
            Debug.LogFormat("Requesting leaderboard info for user = {0}", playerId);

            // Example: lang "en", region "eu", Gold and Week append
            // ?playerId=<token>&topn=100&locale=en&region=eu&type=coin&period=week to the base
            // URL.
            var fullUrl = $"{url}/leaderboard?playerId={playerId}&topn={TopEntryMaxCount}&locale={lang}&region={region}&type={GetStaticticTypeString(statisticType)}&period={GetPeriodTypeString(periodType)}";
            Debug.LogFormat("Full Url = {0}", fullUrl);
            var webRequest = GameWebRequest.Get(fullUrl, null, _buildConfig);

            _asyncProcessor.StartCoroutine(webRequest.StartRequest<LeaderboardInfo>(
                info => OnReceived(new LeaderboardInfoReceivedArgs(info)), 
                ex =>
                {
                    // Listeners hear of the failure before the error service does; a null Info is
                    // the only sign of a failed request they get.
                    Debug.LogException(ex);
                    OnReceived(new LeaderboardInfoReceivedArgs(null));
                    _errorService.RegisterError(ex, false);
                }));
        }
        
        protected virtual void OnReceived(LeaderboardInfoReceivedArgs e)
        {
            // The local copy keeps an unsubscribe between the null check and the call from leaving
            // a null delegate.
            var handler = LeaderboardInfoReceived;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private static string GetStaticticTypeString(StatisticType statisticType)
        {
            switch (statisticType)
            {
                case StatisticType.Intelligence:
                    return "intel";
                case StatisticType.Gold:
                    return "coin";
            }

            // Here and in GetPeriodTypeString, an unmapped enum value yields an empty parameter,
            // e.g. "&type=&period=week".
            return string.Empty;
        }

        private static string GetPeriodTypeString(PeriodType periodType)
        {
            switch (periodType)
            {
                case PeriodType.Day:
                    return "day";
                case PeriodType.Week:
                    return "week";
                case PeriodType.All:
                    return "all";
            }

            return string.Empty;
        }
    }
}
