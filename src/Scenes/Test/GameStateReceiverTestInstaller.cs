/*
 * Builds a Zenject scene setup for game-state tests. One GameEventDispatcher component is created
 * on its own new GameObject and serves as both IPeer and IGameEventDispatcher. A single GWMClient
 * serves IGWMClient, and a GameStateReceiver component provides IGameStateSyncProvider.
 */
using Assets.Scripts.Network.Client;
using Assets.Scripts.Network.DataProviders;
using Zenject;

namespace Assets.Scenes.Test
{
    public class GameStateReceiverTestInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<GameEventDispatcher>().ToSelf().FromNewComponentOnNewGameObject().AsSingle();
            Container.Bind<IPeer>().To<GameEventDispatcher>().FromResolve();
            Container.Bind<IGameEventDispatcher>().To<GameEventDispatcher>().FromResolve();
            // FromResolve hands back the AsSingle GWMClient bound on the next line, and Zenject
            // resolves it lazily, so the order of these two bindings does not matter.
            Container.Bind<IGWMClient>().To<GWMClient>().FromResolve();
            Container.Bind<GWMClient>().ToSelf().AsSingle();
            Container.Bind<IGameStateSyncProvider>().To<GameStateReceiver>().FromNewComponentOnNewGameObject().AsSingle();
        }
    }
}
