/*
 * Registers resource data providers and services as lazy singletons. BindInterfacesTo exposes the
 * watcher, availability, ownership and activity services only through their interfaces, so those
 * concrete types cannot be injected directly. Each provider and ResourceService is bound to a
 * single interface.
 */
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes;
using Zenject;

namespace Assets.Scripts.Installers
{
    public class ResourceSystemInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesTo<NewContentWatcher>().AsSingle();
            Container.BindInterfacesTo<ResourceAvailabilityService>().AsSingle();
            Container.Bind<ILevelInfoDataProvider>().To<LevelInfoDataProvider>().AsSingle();
            Container.Bind<ITileResourcesDataProvider>().To<TileResourcesDataProvider>().AsSingle();
            Container.Bind<IArenaResourceDataProvider>().To<ArenaResourceProvider>().AsSingle();
            Container.Bind<ITileOperationProvider>().To<TileOperationProvider>().AsSingle();

            Container.BindInterfacesTo<ResourceOwnershipService>().AsSingle();
            Container.BindInterfacesTo<ResourceActivityService>().AsSingle();
            Container.Bind<IResourceService>().To<ResourceService>().AsSingle();
        }
    }
}
