/*
 * Loads the list of rewarded actions, checks one action's status and claims its reward, all over
 * HTTP coroutines whose results are delivered through events. The action list is cached for an
 * hour measured on the server clock. GetActions answers from the cache while the cache is fresh
 * and goes to the network only after it expires. GetActionStatus and ClaimReward are never cached.
 * On failure each method still raises its event with fallback values, so a listener waiting on the
 * event is answered then too.
 */
using System;
using Assets.Scripts.Configuration;
using Assets.Scripts.Domain;
using Assets.Scripts.Errors;
using Assets.Scripts.Errors.Exceptions;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Utils;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.Network.DataProviders
{
    public class RewardedActionProvider : IRewardedActionProvider
    {
        #region Fields

        /// <summary>
        /// Lifetime of a cached list; a list fetched at server time 10:00 expires at 11:00.
        /// </summary>
        private static readonly TimeSpan CacheValidityDuration = TimeSpan.FromMinutes(60);
        private const string PlayerPrefsKey = "RewardedActions";

        /// <summary>
        /// Holds the last fetched list together with its expiration date under PlayerPrefsKey.
        /// </summary>
        private readonly PlayerPrefsCachedData<System.Collections.Generic.List<RewardedActionEntry>> _cachedData = new PlayerPrefsCachedData<System.Collections.Generic.List<RewardedActionEntry>>(PlayerPrefsKey);

        private readonly IErrorService _errorService;
        private readonly IAuthService _authService;
        private readonly IBuildConfig _buildConfig;
        private readonly AsyncProcessor _asyncProcessor;
        private readonly IServerTimeProvider _serverTimeProvider;

        #endregion

        #region Events

        public event EventHandler<RewardedActionsReceivedArgs> ActionsReceived;
        public event EventHandler<RewardedActionStatusReceivedArgs> ActionStatusReceived;
        public event EventHandler<RewardedActionClaimResultReceivedArgs> RewardClaimResultReceived;

        #endregion

        #region Constructors

        public RewardedActionProvider(IAuthService authService, 
                                      IErrorService errorService,
                                      IBuildConfig buildConfig,
                                      AsyncProcessor asyncProcessor,
                                      IServerTimeProvider serverTimeProvider)
        {
            _buildConfig = buildConfig;
            _authService = authService;
            _errorService = errorService;
            _asyncProcessor = asyncProcessor;
            _serverTimeProvider = serverTimeProvider;
        }

        #endregion

        #region Implementation of IRewardedActionProvider

        public void GetActions()
        {
            // Freshness is judged against server time, not the device clock. For example, an entry
            // expiring at 11:00 is served at 10:30 without a request and is fetched again at
            // 11:05.
            if (_cachedData.TryGet(out var entry) && 
                entry.ExpirationDate > _serverTimeProvider.ServerTimeUtc)
            {
                OnActionsReceived(new RewardedActionsReceivedArgs(entry.Data));
                return;
            }

            var authKey = _authService.Token;
            var baseUrl = _buildConfig.WebServicesBaseUrl;

            Debug.Log("------------------------------------------------------------------------");
            Debug.LogFormat("Sending get REWARDED ACTIONS for user = {0}", authKey);
            // The list request carries no player parameter; the token only appears in the log
            // line.
            var fullUrl = string.Format("{0}/rewarded_actions", baseUrl);
            Debug.LogFormat("Full Url = {0}", fullUrl);
            var request = GameWebRequest.Get(fullUrl, null, _buildConfig);

            _asyncProcessor.StartCoroutine(
                request.StartRequest<System.Collections.Generic.List<RewardedActionEntry>>(actions =>
                {
                    // A fresh fetch restarts the hour from the current server time before
                    // listeners are notified.
                    var updatedEntry = new CachedDataEntry<System.Collections.Generic.List<RewardedActionEntry>>
                    {
                        Data = actions,
                        ExpirationDate = _serverTimeProvider.ServerTimeUtc.Add(CacheValidityDuration)
                    };
                    _cachedData.Set(updatedEntry);
                    OnActionsReceived(new RewardedActionsReceivedArgs(actions));
                }, ex =>
                {
                    Debug.LogException(ex);
                    // entry is the value left by the cache lookup. Reaching this point with it
                    // non-null means it was stale, and stale data is preferred over nothing.
                    if (entry != null)
                    {
                        OnActionsReceived(new RewardedActionsReceivedArgs(entry.Data));
                        return;
                    }

                    // With nothing cached, listeners get an empty list rather than null.
                    OnActionsReceived(new RewardedActionsReceivedArgs(new System.Collections.Generic.List<RewardedActionEntry>()));
                }));
        }

        public void GetActionStatus(string actionId)
        {
            var authKey = _authService.Token;
            var baseUrl = _buildConfig.WebServicesBaseUrl;

            Debug.Log("------------------------------------------------------------------------");
            Debug.LogFormat("Sending get REWARDED ACTION STATUS with id = {0} for user = {1}", actionId, authKey);
            // Same path as the list request, narrowed by playerId and actionId query parameters.
            var fullUrl = string.Format("{0}/rewarded_actions?playerId={1}&actionId={2}", 
                baseUrl,
                authKey,
                actionId);
            Debug.LogFormat("Full Url = {0}", fullUrl);
            var request = GameWebRequest.Get(fullUrl, null, _buildConfig);

            _asyncProcessor.StartCoroutine(
                request.StartRequest<GetStatusResponse>(response =>
                {
                    OnActionStatusReceived(new RewardedActionStatusReceivedArgs(response.entry, response.usedCount));
                }, ex =>
                {
                    Debug.LogException(ex);
                    // Failure reports a null entry and zero uses. Unlike ClaimReward, a failed
                    // status check registers no error.
                    OnActionStatusReceived(new RewardedActionStatusReceivedArgs(null, 0));
                }));
        }

        public void ClaimReward(string actionId)
        {
            var authKey = _authService.Token;
            var baseUrl = _buildConfig.WebServicesBaseUrl;

            Debug.Log("------------------------------------------------------------------------");
            Debug.LogFormat("Sending CLAIM REWARDED ACTION with id = {0} for user = {1}", actionId, authKey);
            var fullUrl = string.Format("{0}/rewarded_actions", baseUrl);
            Debug.LogFormat("Full Url = {0}", fullUrl);
            // JsonConvert uses the PayLoad field names as JSON keys, so renaming identityId or
            // actionId changes the request body.
            var payload = JsonConvert.SerializeObject(new PayLoad
            {
                identityId = authKey,
                actionId = actionId
            });
            var request = GameWebRequest.Post(fullUrl, payload, null, _buildConfig);

            _asyncProcessor.StartCoroutine(
                request.StartRequest<ClaimRewardResponse>(response =>
                {
                    // success comes from the server's reply, so a request that completed can still
                    // report a refused claim.
                    OnRewardClaimResultReceived(new RewardedActionClaimResultReceivedArgs(response.success, response.entry, response.usedCount));
                }, ex =>
                {
                    Debug.LogException(ex);
                    // Listeners are notified of the failed result before the error is passed to
                    // the error service.
                    OnRewardClaimResultReceived(new RewardedActionClaimResultReceivedArgs(false, null, 0));
                    _errorService.RegisterError(ex, false);
                }));
        }

        #endregion

        #region Event dispatchers

        protected virtual void OnActionsReceived(RewardedActionsReceivedArgs e)
        {
            ActionsReceived?.Invoke(this, e);
        }

        protected virtual void OnActionStatusReceived(RewardedActionStatusReceivedArgs e)
        {
            ActionStatusReceived?.Invoke(this, e);
        }

        private void OnRewardClaimResultReceived(RewardedActionClaimResultReceivedArgs e)
        {
            RewardClaimResultReceived?.Invoke(this, e);
        }

        #endregion

        private class PayLoad
        {
            public string identityId;
            public string actionId;
        }

        /// <summary>
        /// Response shape for GetActionStatus; its fields go straight into
        /// RewardedActionStatusReceivedArgs.
        /// </summary>
        private class GetStatusResponse
        {
            public RewardedActionEntry entry;
            public int usedCount;
        }

        /// <summary>
        /// Response shape for ClaimReward, adding the server's success flag to the entry and use
        /// count.
        /// </summary>
        private class ClaimRewardResponse
        {
            public bool success;
            public RewardedActionEntry entry;
            public int usedCount;
        }

    }
}
