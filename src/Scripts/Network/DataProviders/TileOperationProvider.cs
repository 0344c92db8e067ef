/*
 * Sends two kinds of tile request to the web service: selecting a tile for the player and buying a
 * tile from the shop. Each public method builds a versioned URL from the build config and
 * serializes the auth token and tile id as a JSON body. It raises a "started" event synchronously
 * and then runs the request as a coroutine on the shared AsyncProcessor. The outcome arrives later
 * through events raised from the request callbacks, so callers subscribe before calling. A failure
 * is logged, reported through a result event and registered with the error service.
 */
using System;
using Assets.Scripts.Configuration;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Errors;
using Assets.Scripts.Errors.Exceptions;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Utils;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.Network.DataProviders
{
    public class TileOperationProvider : ITileOperationProvider, IShopOperationService
    {
        /// <summary>
        /// ShopItemBought is raised only after a successful purchase. StartingBuyOperation is
        /// raised when a Buy starts, and ShopOperationFinished carries the result of that Buy.
        /// </summary>
        public event EventHandler<ShopItemBoughtArgs> ShopItemBought;
        public event EventHandler<ShopItemBoughtArgs> StartingBuyOperation;
        public event EventHandler<ShopOperationFinishedArgs> ShopOperationFinished;
        /// <summary>
        /// TileSelected ends a selection request, carrying the tile id on success and a null id on
        /// failure. TileSelectingStarted is raised before the request is sent.
        /// </summary>
        public event EventHandler<TileSelectedArgs> TileSelected;
        public event EventHandler<TileSelectedArgs> TileSelectingStarted;

        private readonly AsyncProcessor _asyncProcessor;
        private readonly IErrorService _errorService;
        private readonly IAuthService _authService;
        private readonly IBuildConfig _buildConfig;

        public TileOperationProvider(AsyncProcessor asyncProcessor, IAuthService authService, IErrorService errorService, IBuildConfig buildConfig)
        {
            _asyncProcessor = asyncProcessor;
            _buildConfig = buildConfig;
            _authService = authService;
            _errorService = errorService;
        }

        public void SelectTile(string tileId)
        {
            string token = _authService.Token;
            string domain = _buildConfig.WebServicesBaseUrl;
            const int version = 1;
            Debug.LogFormat("Sending SELECT TILE = {0} for user = {1}", tileId, token);

            string url = $"{domain}/collections/tiles/select?version={version}";
            Debug.LogFormat("Full Url = {0}", url);

            // The auth token goes into the body as the player id.
            string postData = JsonConvert.SerializeObject(new TileRequest(token, tileId));
            GameWebRequest request = GameWebRequest.Post(url, postData, null, _buildConfig);
            // Raised before the coroutine starts, so listeners see the start event before any
            // result event for the same tile.
            OnTileSelectingStarted(new TileSelectedArgs(tileId));
            _asyncProcessor.StartCoroutine(request.StartRequest(()=> {
                OnTileSelected(new TileSelectedArgs(tileId));
            },(ex) =>
                {
                    Debug.LogException(ex);
                    // A null TileId is how listeners tell a failed selection from a successful
                    // one. The error is registered after the event, with the flag false.
                    OnTileSelected(new TileSelectedArgs(null));
                    _errorService.RegisterError(ex, false);
                }));
        }

        public void Buy(ResourceBase resource)
        {
            string token = _authService.Token;
            string domain = _buildConfig.WebServicesBaseUrl;
            const int version = 1;
            Debug.LogFormat("Sending BUY TILE = {0} for user = {1}", resource, token);

            string url = $"{domain}/collections/tiles?version={version}";
            Debug.LogFormat("Full Url = {0}", url);

            // Only resource.Info.Id is sent. The whole resource is kept for the events, so
            // listeners get the same object back.
            string postData = JsonConvert.SerializeObject(new TileRequest(token, resource.Info.Id));
            GameWebRequest request = GameWebRequest.Post(url, postData, null, _buildConfig);
            OnStartingBuyOperation(new ShopItemBoughtArgs(resource));
            _asyncProcessor.StartCoroutine(request.StartRequest(() =>
            {
                // The finished event comes before ShopItemBought, so result listeners see Bought
                // before purchase handlers run.
                OnShopOperationFinished(new ShopOperationFinishedArgs(resource, ShopOperationResult.Bought));
                OnShopItemBought(new ShopItemBoughtArgs(resource));
            }, ex =>
            {
                Debug.LogException(ex);
                // On failure ShopItemBought is not raised; only the finished event with Error
                // reports the outcome.
                OnShopOperationFinished(new ShopOperationFinishedArgs(resource, ShopOperationResult.Error));
                _errorService.RegisterError(ex, false);
            }));
        }

        protected virtual void OnTileSelected(TileSelectedArgs e)
        {
            // Copying the event to a local before the null check means an unsubscribe between the
            // check and the call cannot cause a null reference. Every raiser below follows this
            // pattern.
            EventHandler<TileSelectedArgs> handler = TileSelected;
            if (handler != null) handler(this, e);
        }

        protected virtual void OnShopItemBought(ShopItemBoughtArgs e)
        {
            EventHandler<ShopItemBoughtArgs> handler = ShopItemBought;
            if (handler != null) handler(this, e);
        }
        protected virtual void OnStartingBuyOperation(ShopItemBoughtArgs e)
        {
            EventHandler<ShopItemBoughtArgs> handler = StartingBuyOperation;
            if (handler != null) handler(this, e);
        }

        protected virtual void OnTileSelectingStarted(TileSelectedArgs e)
        {
            EventHandler<TileSelectedArgs> handler = TileSelectingStarted;
            if (handler != null) handler(this, e);
        }
        protected virtual void OnShopOperationFinished(ShopOperationFinishedArgs e)
        {
            EventHandler<ShopOperationFinishedArgs> handler = ShopOperationFinished;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Json.NET writes the properties under their declared lower-case names, so playerId and
        /// tileId are the JSON field names the endpoint receives.
        /// </summary>
        private class TileRequest
        {
            public string playerId { get; set; }
            public string tileId { get; set; }

            public TileRequest(string playerId, string tileId)
            {
                this.playerId = playerId;
                this.tileId = tileId;
            }
        }
    }
}
