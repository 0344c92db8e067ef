/*
 * Loads the tile catalogue and the current player's tiles from the web service, caching responses
 * in PlayerPrefs so that a failed request can still answer. The catalogue is cached under one
 * fixed key for 60 minutes of server time. A fresh catalogue entry is returned synchronously
 * without any request. Player tiles are fetched on each call, and their per-player entry is read
 * only as a fallback after a failed request. Results arrive through the two events; an error is
 * registered only when a request fails and no cached data exists.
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
    public class TileResourcesDataProvider : ITileResourcesDataProvider, IApiDataProvider
    {
        public event EventHandler<TileResourcesReceivedArgs> TileResourcesReceived;
        public event EventHandler<PlayerTilesReceivedArgs> PlayerTileResourcesReceived;

        /// <summary>
        /// The catalogue key has no player part, so all players on the device share one cached
        /// catalogue. The player key is a format string filled with the auth token.
        /// </summary>
        private const string TilesPlayerPrefsKey = "Tiles";
        private const string PlayerTilesPlayerPrefsKey = "Tiles-{0}";

        /// <summary>
        /// Expiry is compared against server time from IServerTimeProvider, not the device clock.
        /// </summary>
        private static readonly TimeSpan TilesCacheValidityDuration = TimeSpan.FromMinutes(60);
        private readonly PlayerPrefsCachedData<TileResourceDto[]> _tilesCachedData = new PlayerPrefsCachedData<TileResourceDto[]>(TilesPlayerPrefsKey);
        /// <summary>
        /// Built without a key, so each Set and TryGet on it passes the per-player key explicitly.
        /// </summary>
        private readonly PlayerPrefsCachedData<PlayerTilesDto> _playerTilesCachedData = new PlayerPrefsCachedData<PlayerTilesDto>();

        private readonly AsyncProcessor _asyncProcessor;
        private readonly IErrorService _errorService;
        private readonly IBuildConfig _buildConfig;
        private readonly IAuthService _authService;
        private readonly IServerTimeProvider _serverTimeProvider;

        public TileResourcesDataProvider(AsyncProcessor asyncProcessor, IErrorService errorService, IBuildConfig buildConfig, IAuthService authService, IServerTimeProvider serverTimeProvider)
        {
            _asyncProcessor = asyncProcessor;
            _errorService = errorService;
            _buildConfig = buildConfig;
            _authService = authService;
            _serverTimeProvider = serverTimeProvider;
        }

        public void GetTileResources()
        {
            CachedDataEntry<TileResourceDto[]> cache;
            // A cache hit needs both a stored entry and an expiry later than server time. Example:
            // an entry stored at server time T expires at T+60 min. A call at T+59 min returns the
            // cached data, while a call at T+61 min sends a request.
            if (_tilesCachedData.TryGet(out cache) && cache.ExpirationDate > _serverTimeProvider.ServerTimeUtc)
            {
                // Raised before the method returns, so a subscriber gets the event during the call
                // itself rather than on a later frame.
                OnTileResourcesReceived(new TileResourcesReceivedArgs(cache.Data));
                return;
            }

            string token = _authService.Token;
            string domain = _buildConfig.WebServicesBaseUrl;
            const int version = 1;
            Debug.LogFormat("Sending get TILES for user = {0}", token);

            string url = $"{domain}/collections/tiles?version={version}";
            Debug.LogFormat("Full Url = {0}", url);

            GameWebRequest request = GameWebRequest.Get(url, null, _buildConfig);
            _asyncProcessor.StartCoroutine(request.StartRequest<TileResourceDto[]>(
                                                     (tiles) =>
                                                     {
                                                         // The new entry expires 60 minutes after the server
                                                         // time at which the response arrives.
                                                         CachedDataEntry<TileResourceDto[]> newCache = new CachedDataEntry<TileResourceDto[]>
                                                                                              {
                                                                                                  Data = tiles,
                                                                                                  ExpirationDate = _serverTimeProvider.ServerTimeUtc.Add(TilesCacheValidityDuration)
                                                                                              };
                                                         _tilesCachedData.Set(newCache);
                                                         OnTileResourcesReceived(new TileResourcesReceivedArgs(tiles));
                                                     },
                                                     (ex) =>
                                                     {
                                                         Debug.LogException(ex);
                                                         // cache still holds whatever TryGet found, including
                                                         // an expired entry, so stale catalogue data is
                                                         // reported in preference to an error when the
                                                         // request fails.
                                                         if (cache != null)
                                                         {
                                                             OnTileResourcesReceived(new TileResourcesReceivedArgs(cache.Data));
                                                         }
                                                         else
                                                         {
                                                             // Reached only when no cached catalogue exists. The
                                                             // flag here is true, whereas the tile operations
                                                             // pass false.
                                                             _errorService.RegisterError(ex, true);
                                                         }
                                                     }));
        }

        public void GetPlayerTileResources()
        {
            string token = _authService.Token;
            string domain = _buildConfig.WebServicesBaseUrl;
            const int version = 1;
            Debug.LogFormat("Sending get OWN TILES for user = {0}", token);

            // The auth token is the last path segment, so the endpoint identifies the player from
            // the URL.
            string url = $"{domain}/collections/tiles/{token}?version={version}";
            Debug.LogFormat("Full Url = {0}", url);

            GameWebRequest request = GameWebRequest.Get(url, null, _buildConfig);
            _asyncProcessor.StartCoroutine(request.StartRequest(
                                                     (PlayerTilesDto playerTiles) =>
                                                     {
                                                         // ExpirationDate is the current server time, so by
                                                         // the freshness rule used for the catalogue this
                                                         // entry is already stale. It serves only as the
                                                         // failure fallback below, which does not check
                                                         // expiry.
                                                         CachedDataEntry<PlayerTilesDto> cache = new CachedDataEntry<PlayerTilesDto> {Data = playerTiles, ExpirationDate = _serverTimeProvider.ServerTimeUtc};
                                                         // The key is built from the token read when the
                                                         // response arrives, not the token used in the URL.
                                                         _playerTilesCachedData.Set(string.Format(PlayerTilesPlayerPrefsKey, _authService.Token), cache);
                                                         OnPlayerTileResourcesReceived(new PlayerTilesReceivedArgs(playerTiles));
                                                     },
                                                     (ex) =>
                                                     {
                                                         Debug.LogException(ex);
                                                         CachedDataEntry<PlayerTilesDto> cachedData;
                                                         // Any stored entry for this token is used, however
                                                         // old.
                                                         if (_playerTilesCachedData.TryGet(string.Format(PlayerTilesPlayerPrefsKey, _authService.Token), out cachedData))
                                                         {
                                                             OnPlayerTileResourcesReceived(new PlayerTilesReceivedArgs(cachedData.Data));
                                                         }
                                                         else
                                                         {
                                                             _errorService.RegisterError(ex, true);
                                                         }
                                                     }));
        }

        protected virtual void OnTileResourcesReceived(TileResourcesReceivedArgs e)
        {
            EventHandler<TileResourcesReceivedArgs> handler = TileResourcesReceived;
            if (handler != null) handler(this, e);
        }

        protected virtual void OnPlayerTileResourcesReceived(PlayerTilesReceivedArgs e)
        {
            EventHandler<PlayerTilesReceivedArgs> handler = PlayerTileResourcesReceived;
            if (handler != null) handler(this, e);
        }
    }

    /// <summary>
    /// Carries the catalogue array for TileResourcesReceived, whether it came from a response, a
    /// fresh cache or a stale cache after a failed request.
    /// </summary>
    public class TileResourcesReceivedArgs : EventArgs
    {
        public TileResourceDto[] TileResources { get; private set; }

        public TileResourcesReceivedArgs(TileResourceDto[] tileResources)
        {
            TileResources = tileResources;
        }
    }
}
