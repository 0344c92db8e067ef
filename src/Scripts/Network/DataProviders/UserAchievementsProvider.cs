/*
 * Fetches the player's achievements in two forms: current progress, and the full list requested
 * with all=true. Both responses are cached per player in PlayerPrefs under keys formatted with the
 * auth token. The full list is served from a cache entry that stays fresh for 60 minutes of server
 * time unless the caller forces a refresh. Progress is requested on every call. On a failed
 * request each method falls back to any cached entry and otherwise to an empty list, so listeners
 * still get a result event and no error is registered.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Configuration;
using Assets.Scripts.Domain;
using Assets.Scripts.Errors.Exceptions;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Utils;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Network.DataProviders
{
    public class UserAchievementsProvider : IUserAchievementsProvider, IApiDataProvider
    {
        /// <summary>
        /// ProgressReceived answers GetProgress and AchievementsReceived answers GetAchievements;
        /// both carry the same args type.
        /// </summary>
        public event EventHandler<AchievementsReceivedEventArgs> ProgressReceived;
        public event EventHandler<AchievementsReceivedEventArgs> AchievementsReceived;

        /// <summary>
        /// Both keys are format strings filled with the auth token, giving each player separate
        /// cached lists on the same device.
        /// </summary>
        private const string AllAchievementsPlayerPrefsKey = "AllAchievements-{0}";
        private const string CurrentAchievementsPlayerPrefsKey = "CurrentAchievements-{0}";

        private static readonly TimeSpan AchievementsCacheValidityDuration = TimeSpan.FromMinutes(60);
        /// <summary>
        /// The two caches are built without keys, so each Set and TryGet passes the formatted
        /// per-player key.
        /// </summary>
        private readonly PlayerPrefsCachedData<List<AchievementInfo>> _allAchievementsCachedData = new PlayerPrefsCachedData<List<AchievementInfo>>();
        private readonly PlayerPrefsCachedData<List<AchievementInfo>> _currentAchievementsCachedData = new PlayerPrefsCachedData<List<AchievementInfo>>();

        private readonly AsyncProcessor _asyncProcessor;
        private readonly IAuthService _authService;
        private readonly IBuildConfig _buildConfig;
        private readonly IServerTimeProvider _serverTimeProvider;

        /// <summary>
        /// Zenject uses this constructor when it builds the provider, supplying the four
        /// dependencies from its bindings.
        /// </summary>
        [Inject]
        public UserAchievementsProvider(AsyncProcessor asyncProcessor, IBuildConfig buildConfig, IAuthService authService, IServerTimeProvider serverTimeProvider)
        {
            _asyncProcessor = asyncProcessor;
            _buildConfig = buildConfig;
            _authService = authService;
            _serverTimeProvider = serverTimeProvider;
        }

        public void GetProgress()
        {
            string token = _authService.Token;
            string domain = _buildConfig.WebServicesBaseUrl;
            Debug.LogFormat("Sending get ACHIEVEMENTS for user = {0}", token);

            // Unlike the tile endpoints, this URL has no version parameter; the token is the last
            // path segment.
            string url = $"{domain}/achievements/{token}";
            Debug.LogFormat("Full Url = {0}", url);

            GameWebRequest request = GameWebRequest.Get(url, null, _buildConfig);
            _asyncProcessor.StartCoroutine(request.StartRequest<List<AchievementInfo>>(
                                                     (achievements) =>
                                                     {
                                                         // Expiry is the current server time, so this entry
                                                         // exists only for the failure fallback, which reads
                                                         // it without checking ExpirationDate.
                                                         CachedDataEntry<List<AchievementInfo>> cache = new CachedDataEntry<List<AchievementInfo>>
                                                                                              {
                                                                                                  Data = achievements,
                                                                                                  ExpirationDate = _serverTimeProvider.ServerTimeUtc
                                                                                              };
                                                         // The token is read again here, so the key follows
                                                         // the token at response time.
                                                         _currentAchievementsCachedData.Set(string.Format(CurrentAchievementsPlayerPrefsKey, _authService.Token), cache);
                                                         OnProgressReceived(new AchievementsReceivedEventArgs(achievements));
                                                     },
                                                     (ex) =>
                                                     {
                                                         Debug.LogException(ex);
                                                         CachedDataEntry<List<AchievementInfo>> cachedData;
                                                         if (_currentAchievementsCachedData.TryGet(string.Format(CurrentAchievementsPlayerPrefsKey, _authService.Token), out cachedData))
                                                         {
                                                             OnProgressReceived(new AchievementsReceivedEventArgs(cachedData.Data));
                                                         }
                                                         else
                                                         {
                                                             // With no cached progress, listeners receive an
                                                             // empty list rather than no event.
                                                             OnProgressReceived(new AchievementsReceivedEventArgs(new List<AchievementInfo>()));
                                                         }
                                                     }));
        }

        protected virtual void OnProgressReceived(AchievementsReceivedEventArgs args)
        {
            EventHandler<AchievementsReceivedEventArgs> handler = ProgressReceived;
            if (handler != null) handler(this, args);
        }

        /// <summary>
        /// Example: with a stored entry expiring at server time T+60 min, a call at T+30 min with
        /// ignoreCache false raises the cached list and returns. The same call with ignoreCache
        /// true sends the request.
        /// </summary>
        public void GetAchievements(bool ignoreCache)
        {
            CachedDataEntry<List<AchievementInfo>> cache;
            // ignoreCache is tested last, so TryGet still runs on a forced refresh. The stored
            // entry then remains available as the failure fallback in the error callback below.
            if (_allAchievementsCachedData.TryGet(string.Format(AllAchievementsPlayerPrefsKey, _authService.Token), out cache) && cache.ExpirationDate > _serverTimeProvider.ServerTimeUtc && !ignoreCache)
            {
                // When the cache is used, the event is raised synchronously within the call.
                OnAchievementsReceived(new AchievementsReceivedEventArgs(cache.Data));
                return;
            }

            string token = _authService.Token;
            string domain = _buildConfig.WebServicesBaseUrl;
            Debug.LogFormat("Sending get ACHIEVEMENTS for user = {0}", token);

            string url = $"{domain}/achievements/{token}?all=true";
            Debug.LogFormat("Full Url = {0}", url);

            GameWebRequest request = GameWebRequest.Get(url, null, _buildConfig);
            _asyncProcessor.StartCoroutine(request.StartRequest<List<AchievementInfo>>(
                                                     (achievements) =>
                                                     {
                                                         // A successful response resets the expiry to 60
                                                         // minutes after the current server time.
                                                         CachedDataEntry<List<AchievementInfo>> newCache = new CachedDataEntry<List<AchievementInfo>>
                                                                                              {
                                                                                                  Data = achievements,
                                                                                                  ExpirationDate = _serverTimeProvider.ServerTimeUtc.Add(AchievementsCacheValidityDuration)
                                                                                              };
                                                         _allAchievementsCachedData.Set(string.Format(AllAchievementsPlayerPrefsKey, _authService.Token), newCache);
                                                         OnAchievementsReceived(new AchievementsReceivedEventArgs(achievements));
                                                     },
                                                     (ex) =>
                                                     {
                                                         Debug.LogException(ex);
                                                         // cache may be expired or may have been bypassed by
                                                         // ignoreCache; either way it is reported in
                                                         // preference to an empty list.
                                                         if (cache != null)
                                                         {
                                                             OnAchievementsReceived(new AchievementsReceivedEventArgs(cache.Data));
                                                         }
                                                         else
                                                         {
                                                             OnAchievementsReceived(new AchievementsReceivedEventArgs(new List<AchievementInfo>()));
                                                         }
                                                     }));
        }

        protected virtual void OnAchievementsReceived(AchievementsReceivedEventArgs args)
        {
            EventHandler<AchievementsReceivedEventArgs> handler = AchievementsReceived;
            if (handler != null) handler(this, args);
        }
    }
}
