/*
 * Registers the shop data, operation and currency services plus an item cache as singletons, and
 * exposes the scene's ShopController. The cache is built eagerly when the container starts, and
 * the controller is the inspector-assigned instance rather than a new one.
 */
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Shop;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Installers
{
    public class LobyShopInstaller : MonoInstaller
    {
        [SerializeField]
        private ShopController _shopController = null;

        public override void InstallBindings()
        {
            Container.Bind<IShopDataProvider>().To<ShopDataProvider>().AsSingle();
            Container.Bind<IShopOperationService>().To<ShopOperationService>().AsSingle();
            Container.Bind<IGameCurrencyOperationProvider>().To<GameCurrencyOperationProvider>().AsSingle();
            Container.Bind<IRealCurrencyOperationService>().To<RealCurrencyOperationService>().AsSingle();
			Container.Bind<IShopItemsCache>().To<ShopItemsCache>().AsSingle().NonLazy();
            Container.Bind<ShopController>().ToSelf().FromInstance(_shopController).AsSingle();
        }
    }
}
