/*
 * Requests the player's statistics from the web service and caches the last good reply.
 * GetStatistic builds a GET URL from the configured base URL, the auth token and the language. It
 * then runs the request as a coroutine on the AsyncProcessor, so the method returns before any
 * answer. A successful reply is stored in UserStatistic, which flips UserStatisticAvailable,
 * before StatisticReceived is raised.
 */
using System;
using Assets.Scripts.Configuration;
using Assets.Scripts.Domain;
using Assets.Scripts.Errors;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Network.DataProviders
{
    /// <summary>
    /// Fetches the player's game statistics. A reply is kept as UserStatistic and raised through
    /// StatisticReceived; a failure is logged and registered, and raises nothing.
    /// </summary>
    public class StatisticDataProvider : IStatisticDataProvider
    {
        public event EventHandler<StatisticDataReceivedArgs> StatisticReceived;

        /// <summary>
        /// Starts false and only a successful reply sets it. A later failed request leaves the
        /// earlier statistic and this flag as they were.
        /// </summary>
        public bool UserStatisticAvailable { get; private set; }
        public UserStatistic UserStatistic { get; private set; }

        private readonly AsyncProcessor _asyncProcessor;
        private readonly IAuthService _authService;
        private readonly IBuildConfig _buildConfig;
        private readonly IErrorService _errorService;

        public StatisticDataProvider(AsyncProcessor asyncProcessor, IAuthService authService, IBuildConfig buildConfig, IErrorService errorService)
        {
            _asyncProcessor = asyncProcessor;
            _authService = authService;
            _buildConfig = buildConfig;
            _errorService = errorService;
        }

        /// <summary>
        /// Each call starts its own request. If two calls overlap, both replies raise
        /// StatisticReceived and the later one overwrites UserStatistic.
        /// </summary>
        public void GetStatistic(string lang)
        {
            var token = _authService.Token;
            Debug.LogFormat("Sending get STATISTIC for user = {0}", token);

            // The auth token travels as the identityId query parameter and the language code as
            // lang.
            var fullUrl = $"{_buildConfig.WebServicesBaseUrl}/user/statistic?identityId={token}&lang={lang}";
            Debug.LogFormat("Full Url = {0}", fullUrl);

            var request = GameWebRequest.Get(fullUrl, null, _buildConfig);
            _asyncProcessor.StartCoroutine(request.StartRequest<UserStatistic>(statistic =>
            {
                // Stored before the flag and the event, so a StatisticReceived handler that reads
                // UserStatistic or UserStatisticAvailable sees this reply.
                UserStatistic = statistic;
                UserStatisticAvailable = true;
                OnReceived(new StatisticDataReceivedArgs(statistic));
            }, ex =>
            {
                Debug.LogException(ex);
                // No event is raised on failure, so a listener waiting on StatisticReceived hears
                // nothing.
                _errorService.RegisterError(ex, false);
            }));
        }

        protected virtual void OnReceived(StatisticDataReceivedArgs e)
        {
            StatisticReceived?.Invoke(this, e);
        }
    }
}
