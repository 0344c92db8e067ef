/*
 * Binds server time, a do-nothing error service and the real auth service. It then installs
 * MaintenanceInstaller's bindings into the same container so the maintenance test scene can
 * resolve its dependencies.
 */
using Assets.Scenes.Test.Mocks;
using Assets.Scripts.Errors;
using Assets.Scripts.Installers;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;
using Zenject;

namespace Assets.Scenes.Test
{
    public class MaintenanceTestInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<IServerTimeProvider>().To<ServerTimeProvider>().AsSingle();
            // Reported errors go to the mock, which discards them.
            Container.Bind<IErrorService>().To<ErrorServiceMock>().AsSingle();
            Container.Bind<IAuthService>().To<AuthService>().AsSingle();
            Installer<MaintenanceInstaller>.Install(Container);
        }
    }
}
