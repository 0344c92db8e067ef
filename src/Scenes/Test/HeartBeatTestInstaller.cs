/*
 * Wires the services a test scene needs to exercise the heartbeat and connection-loss handling:
 * auth, localization, settings, error reporting and the GWM client. One event dispatcher
 * component, created on a new GameObject, acts as both peer and dispatcher.
 */
using Assets.Scripts.Errors;
using Assets.Scripts.Localization;
using Assets.Scripts.Network;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Scenes;
using Zenject;

namespace Assets.Scenes.Test
{
    public class HeartBeatTestInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<IAuthService>().To<AuthService>().AsSingle();
            Container.Bind<ILocalizationService>().To<LocalizationService>().AsSingle();
            Container.Bind<ISettingStorage>().To<SettingStorage>().AsSingle();
            // BindInterfacesTo exposes ErrorService under every interface it implements, not under
            // its concrete type.
            Container.BindInterfacesTo<ErrorService>().AsSingle();
            Container.Bind<GameEventDispatcher>().ToSelf().FromNewComponentOnNewGameObject().AsSingle();
            Container.Bind<IPeer>().To<GameEventDispatcher>().FromResolve();
            Container.Bind<IGameEventDispatcher>().To<GameEventDispatcher>().FromResolve();
            Container.BindInterfacesAndSelfTo<GWMClient>().AsSingle();
            // NonLazy makes the container build HeartBeat and ConnectionLostHandler at startup,
            // even if nothing requests them.
            Container.Bind<HeartBeat>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<ConnectionLostHandler>().AsSingle().NonLazy();
        }
    }
}
