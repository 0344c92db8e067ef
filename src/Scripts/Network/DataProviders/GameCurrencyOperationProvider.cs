/*
 * Sends a shop purchase to the web service and reports its progress through three events. Buy
 * builds the endpoint from the build config's base URL with version 1 and serializes the auth
 * token and the resource's Info.Id as JSON. It then raises StartingBuyOperation and runs the POST
 * as a coroutine on the shared AsyncProcessor. The success callback raises ShopOperationFinished
 * with Bought and then ShopItemBought; the failure callback raises ShopOperationFinished with
 * Error and passes the exception to the error service. The provider keeps no state between calls,
 * so each Buy is independent.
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
    public class GameCurrencyOperationProvider : IGameCurrencyOperationProvider, IShopOperationService, IApiDataProvider
    {
        private readonly AsyncProcessor _asyncProcessor;
        private readonly IErrorService _errorService;
        private readonly IBuildConfig _buildConfig;
        private readonly IAuthService _authService;
        
        public event EventHandler<ShopItemBoughtArgs> ShopItemBought;
        public event EventHandler<ShopItemBoughtArgs> StartingBuyOperation;
        public event EventHandler<ShopOperationFinishedArgs> ShopOperationFinished;

        public GameCurrencyOperationProvider(AsyncProcessor asyncProcessor, IErrorService errorService, IBuildConfig buildConfig, IAuthService authService)
        {
            _asyncProcessor = asyncProcessor;
            _errorService = errorService;
            _buildConfig = buildConfig;
            _authService = authService;
        }

        public void Buy(ResourceBase resource)
        {
            var token = _authService.Token;
            var webServicesBaseUrl = _buildConfig.WebServicesBaseUrl;
            var apiVersion = 1;
            
            Debug.LogFormat("Sending BUY ITEM = {0} for user = {1}", resource.Info.Id, token);
			
            // For base URL B this gives B/shop/buy?version=1; the version travels in the query,
            // while the ids go in the body.
            var fullUrl = $"{webServicesBaseUrl}/shop/buy?version={apiVersion}";

            Debug.LogFormat("Full Url = {0}", fullUrl);

            // The auth token is what gets sent as playerId.
            var payload = new PayLoad(_authService.Token, resource.Info.Id);
            var json = JsonConvert.SerializeObject(payload);
			
            var request = GameWebRequest.Post(fullUrl, json, null, _buildConfig);

            // This is raised before the coroutine starts, so listeners always see it before either
            // callback.
            OnStartingBuyOperation(new ShopItemBoughtArgs(resource));
            
            _asyncProcessor.StartCoroutine(request.StartRequest(() =>
            {
                // ShopOperationFinished fires before ShopItemBought, so handlers of the second can
                // assume the operation is already closed.
                OnShopOperationFinished(new ShopOperationFinishedArgs(resource, ShopOperationResult.Bought));
                OnShopItemBought(new ShopItemBoughtArgs(resource));
            }, ex =>
            {
                Debug.LogException(ex);
                OnShopOperationFinished(new ShopOperationFinishedArgs(resource, ShopOperationResult.Error));
                // The error is registered only after listeners have received the Error result.
                _errorService.RegisterError(ex, false);
            }));
        }

        protected virtual void OnShopItemBought(ShopItemBoughtArgs e)
        {
            ShopItemBought?.Invoke(this, e);
        }

        protected virtual void OnStartingBuyOperation(ShopItemBoughtArgs e)
        {
            StartingBuyOperation?.Invoke(this, e);
        }

        protected virtual void OnShopOperationFinished(ShopOperationFinishedArgs e)
        {
            ShopOperationFinished?.Invoke(this, e);
        }

        #region Nested Type: PayLoad

        /// <summary>
        /// JsonConvert uses the property names as written, so these lower-case names become the
        /// JSON keys the server receives.
        /// </summary>
        private class PayLoad
        {
            public string playerId { get; set; }
            public string packId { get; set; }

            public PayLoad(string playerId, string packId)
            {
                this.playerId = playerId;
                this.packId = packId;
            }
        }

        #endregion
    }
}
