using System;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.UI;

namespace Assets.Scripts.Network.DataProviders
{
    /// <summary>
    /// Routes a purchase to the provider that owns it: tiles to the tile provider, items with a
    /// real-money price to the store, everything else to the game-currency provider. Forwards the
    /// events of all three, and refreshes the balance after every bought item.
    /// </summary>
    public class ShopOperationService : IShopOperationService
    {
        private readonly IGameCurrencyOperationProvider _gameCurrencyOperationProvider;
        private readonly ITileOperationProvider _tileOperationProvider;
        private readonly IRealCurrencyOperationService _realCurrencyOperationService;
        private readonly IMoneyService _moneyService;
        private readonly MoneyChecker _moneyChecker;

        public event EventHandler<ShopItemBoughtArgs> ShopItemBought;
        public event EventHandler<ShopItemBoughtArgs> StartingBuyOperation;
        public event EventHandler<ShopOperationFinishedArgs> ShopOperationFinished;

        public ShopOperationService(IGameCurrencyOperationProvider gameCurrencyOperationProvider,
                                    ITileOperationProvider tileOperationProvider,
                                    IRealCurrencyOperationService realCurrencyOperationService,
                                    IMoneyService moneyService,
                                    MoneyChecker moneyChecker)
        {
            _gameCurrencyOperationProvider = gameCurrencyOperationProvider;
            _tileOperationProvider = tileOperationProvider;
            _realCurrencyOperationService = realCurrencyOperationService;
            _moneyService = moneyService;
            _moneyChecker = moneyChecker;

            Subscribe(_gameCurrencyOperationProvider);
            Subscribe(_tileOperationProvider);
            Subscribe(_realCurrencyOperationService);
        }

        /// <summary>
        /// A purchase in soft or hard currency that the balance does not cover is refused before
        /// any request: the not-enough-money dialog opens and the operation finishes as Canceled.
        /// </summary>
        public void Buy(ResourceBase resource)
        {
            var operationService = GetOperationService(resource);
            if (operationService != _realCurrencyOperationService && !_moneyChecker.Check(resource.Info.Price))
            {
                OnShopOperationFinished(this, new ShopOperationFinishedArgs(resource, ShopOperationResult.Canceled));
                return;
            }

            operationService.Buy(resource);
        }

        private IShopOperationService GetOperationService(ResourceBase resource)
        {
            if (resource is TileResourceDto)
            {
                return _tileOperationProvider;
            }

            var consumable = resource as ConsumableResource;
            if (consumable != null && consumable.PriceUsd > 0)
            {
                return _realCurrencyOperationService;
            }

            return _gameCurrencyOperationProvider;
        }

        private void Subscribe(IShopOperationService operationService)
        {
            operationService.StartingBuyOperation += OnStartingBuyOperation;
            operationService.ShopOperationFinished += OnShopOperationFinished;
            operationService.ShopItemBought += OnShopItemBought;
        }

        private void OnStartingBuyOperation(object sender, ShopItemBoughtArgs e)
        {
            StartingBuyOperation?.Invoke(this, e);
        }

        private void OnShopOperationFinished(object sender, ShopOperationFinishedArgs e)
        {
            ShopOperationFinished?.Invoke(this, e);
        }

        private void OnShopItemBought(object sender, ShopItemBoughtArgs e)
        {
            // The server has taken the price and credited the item, so the balance is fetched
            // again.
            _moneyService.GetMoney();
            ShopItemBought?.Invoke(this, e);
        }
    }
}
