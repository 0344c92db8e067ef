/*
 * Supplies the arena list to subscribers through the ArenaResourceReceived event. While the
 * PlayerPrefs-backed cache holds an entry whose expiry is later than the server time provider's
 * clock, the list comes from that entry. Otherwise it is downloaded by a coroutine started on the
 * async processor. A successful download stores a new entry that expires one hour ahead and then
 * raises the event. A failed download replays the stale cached arenas if any were read, and
 * registers an error only when there is nothing to fall back on. On a cache hit the event fires
 * before GetArenaResources returns.
 */
using System;
using Assets.Scripts.Configuration;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Errors;
using Assets.Scripts.Errors.Exceptions;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Network.DataProviders
{
    public class ArenaResourceProvider : IArenaResourceDataProvider
    {
        private const string PlayerPrefsKey = "Arenas";
        /// <summary>
        /// Worked example: arenas fetched at 12:00 server time expire at 13:00, and calls made
        /// before then are served from the cache without a request.
        /// </summary>
        private static readonly TimeSpan CacheValidityDuration = TimeSpan.FromMinutes(60);

        private readonly AsyncProcessor _asyncProcessor;
        private readonly IErrorService _errorService;
        private readonly IBuildConfig _buildConfig;
        private readonly IAuthService _authService;
        private readonly IServerTimeProvider _serverTimeProvider;
        private readonly PlayerPrefsCachedData<ArenaResourceDto[]> _cachedData = new PlayerPrefsCachedData<ArenaResourceDto[]>(PlayerPrefsKey);
        
        public event EventHandler<ArenaResourcesReceivedArgs> ArenaResourceReceived;


        public ArenaResourceProvider(AsyncProcessor asyncProcessor, IErrorService errorService, IBuildConfig buildConfig, IAuthService authService, IServerTimeProvider serverTimeProvider)
        {
            _asyncProcessor = asyncProcessor;
            _errorService = errorService;
            _buildConfig = buildConfig;
            _authService = authService;
            _serverTimeProvider = serverTimeProvider;
        }

        public void GetArenaResources()
        {
            CachedDataEntry<ArenaResourceDto[]> cachedEntry;
            // Expiry is compared against the same clock that stamped it when the entry was stored,
            // so both sides of the check use server time.
            if (_cachedData.TryGet(out cachedEntry) && cachedEntry.ExpirationDate > _serverTimeProvider.ServerTimeUtc)
            {
                OnArenaResourceReceived(new ArenaResourcesReceivedArgs(cachedEntry.Data));
                return;
            }

            var baseServiceUri = _buildConfig.WebServicesBaseUrl;
            var version = 2;

            Debug.Log("Sending get ARENAS");

            var url = string.Format("{0}/collections/arenas?version={1}&include_private=true", baseServiceUri, version);
            Debug.LogFormat("Full Url = {0}", url);
            var request = GameWebRequest.Get(url, null, _buildConfig);

            _asyncProcessor.StartCoroutine(request.StartRequest<ArenaResourceDto[]>(arenas =>
            {
                var newCachedEntry = new CachedDataEntry<ArenaResourceDto[]>
                {
                    Data = arenas,
                    ExpirationDate = _serverTimeProvider.ServerTimeUtc.Add(CacheValidityDuration)
                };
                _cachedData.Set(newCachedEntry);

                OnArenaResourceReceived(new ArenaResourcesReceivedArgs(arenas));
            }, ex =>
            {
                Debug.LogException(ex);

                // cachedEntry still holds whatever TryGet returned above, so an expired entry read
                // there is served here when the request fails.
                if (cachedEntry != null)
                {
                    OnArenaResourceReceived(new ArenaResourcesReceivedArgs(cachedEntry.Data));
                }
                else
                {
                    _errorService.RegisterError(ex, true);
                }
            }));
        }

        protected virtual void OnArenaResourceReceived(ArenaResourcesReceivedArgs e)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a null reference.
            var handler = ArenaResourceReceived;
            if (handler != null) handler(this, e);
        }
    }
}
