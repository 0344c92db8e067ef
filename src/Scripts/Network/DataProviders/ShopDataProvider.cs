using System;
using Assets.Scripts.Configuration;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Errors;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Network.DataProviders
{
    /// <summary>
    /// Gets the shop catalogue (coin, gem and power-up packs) from the web service.
    /// </summary>
    public class ShopDataProvider : IShopDataProvider
    {
        private readonly AsyncProcessor _asyncProcessor;
        private readonly IErrorService _errorService;
        private readonly IBuildConfig _buildConfig;

        public event EventHandler<ShopItemsReceivedArgs> ShopItemsReceived;

        public ShopDataProvider(AsyncProcessor asyncProcessor, IErrorService errorService, IBuildConfig buildConfig)
        {
            _asyncProcessor = asyncProcessor;
            _errorService = errorService;
            _buildConfig = buildConfig;
        }

        /// <summary>
        /// Resources wait for the catalogue, so a failed request is registered as an error that
        /// restarts the game.
        /// </summary>
        public void GetShopItems()
        {
            var url = $"{_buildConfig.WebServicesBaseUrl}/shop/items";
            Debug.LogFormat("Sending get SHOP ITEMS, url = {0}", url);

            var request = GameWebRequest.Get(url, null, _buildConfig);
            _asyncProcessor.StartCoroutine(request.StartRequest<ConsumableResource[]>(items =>
            {
                OnShopItemsReceived(new ShopItemsReceivedArgs(items));
            }, ex =>
            {
                Debug.LogException(ex);
                _errorService.RegisterError(ex, true);
            }));
        }

        protected virtual void OnShopItemsReceived(ShopItemsReceivedArgs e)
        {
            ShopItemsReceived?.Invoke(this, e);
        }
    }
}
