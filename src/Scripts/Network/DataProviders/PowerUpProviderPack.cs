using System;
using System.Linq;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Scenes.MainGame.PowerUps;
using Assets.Scripts.Scenes.Shop;

namespace Assets.Scripts.Network.DataProviders
{
    /// <summary>
    /// Takes the power-up packs sold for soft or hard currency from the shop catalogue, one per
    /// power-up: the first in catalogue order, which its button sells. PacksReceived is raised
    /// each time the catalogue arrives, and by GetPowerups once it has.
    /// </summary>
    public class PowerUpProviderPack : IPowerUpPackProvider
    {
        private static readonly ShopItemType[] PowerUpTypes = { ShopItemType.AddTime, ShopItemType.BonusChar, ShopItemType.Help, ShopItemType.ShowWords };

        private readonly IShopItemsCache _shopItemsCache;

        public event EventHandler<PowerUpPacksReceivedArgs> PacksReceived;

        public PowerUpProviderPack(IShopDataProvider shopDataProvider, IShopItemsCache shopItemsCache)
        {
            _shopItemsCache = shopItemsCache;
            shopDataProvider.ShopItemsReceived += OnShopItemsReceived;
        }

        /// <summary>
        /// Answers at once from the catalogue already received; before that, the answer comes when
        /// the catalogue arrives.
        /// </summary>
        public void GetPowerups()
        {
            if (_shopItemsCache.ShopItems != null)
            {
                OnPacksReceived(new PowerUpPacksReceivedArgs(CreatePacks(_shopItemsCache.ShopItems)));
            }
        }

        private void OnShopItemsReceived(object sender, ShopItemsReceivedArgs e)
        {
            OnPacksReceived(new PowerUpPacksReceivedArgs(CreatePacks(e.Items)));
        }

        private static PowerUpPack[] CreatePacks(ConsumableResource[] items)
        {
            return items
                .Where(i => i.PriceUsd <= 0 && i.Counts != null && i.Counts.Length > 0 && PowerUpTypes.Contains(i.Counts[0].Type))
                .GroupBy(i => i.Counts[0].Type)
                .Select(g => g.First())
                .Select(i => new PowerUpPack
                {
                    ResourceId = i.Info.Id,
                    Price = i.Info.Price,
                    PowerUp = PowerUpsMonitor.GetPowerUpByShopItemType(i.Counts[0].Type),
                    Amount = i.Counts[0].Count
                })
                .ToArray();
        }

        protected virtual void OnPacksReceived(PowerUpPacksReceivedArgs e)
        {
            PacksReceived?.Invoke(this, e);
        }
    }
}
