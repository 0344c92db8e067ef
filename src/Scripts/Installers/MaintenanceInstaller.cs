/*
 * Binds the maintenance info provider and service as singletons, and creates MaintenanceMonitor
 * eagerly so it exists as soon as the container is built.
 */
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Maintenance;
using Zenject;

namespace Assets.Scripts.Installers
{
    public class MaintenanceInstaller : Installer<MaintenanceInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<IMaintenanceInfoProvider>().To<MaintenanceInfoProvider>().AsSingle();
            Container.Bind<IMaintenanceService>().To<MaintenanceService>().AsSingle();

            Container.Bind<MaintenanceMonitor>().AsSingle().NonLazy();
        }
    }
}
