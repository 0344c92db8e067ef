/*
 * Wires the main game with fakes and mocks in place of the user info source, game state sync and
 * game event handling, while keeping the real game, money and process controllers. A single
 * GameEventDispatcher lives on its own new GameObject and serves several interfaces through
 * FromResolve.
 */
using Assets.Scenes.Test.Mocks;
using Assets.Scripts.Network;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.Scenes.MainGame;
using Assets.Scripts.Test.Fakes;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Installers
{
	public class MainGameDebugInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.Bind<IAsyncUserInfoProvider>().To<FakeUserInfoDataProvider>().AsSingle();

			Container.Bind<GameEventDispatcher>().ToSelf().FromNewComponentOnNewGameObject().AsSingle();
			Container.Bind<IPeer>().To<GameEventDispatcher>().FromResolve();
			Container.Bind<IGameEventDispatcher>().To<GameEventDispatcher>().FromResolve();
			// FromResolve refers to the GWMClient binding on the next line; the order inside
			// InstallBindings does not matter, because resolution happens only after all bindings
			// are installed.
			Container.Bind<IGWMClient>().To<GWMClient>().FromResolve();
			Container.Bind<GWMClient>().ToSelf().AsSingle();

			Container.Bind<IGameStateSyncProvider>().To<GameStateReceiverMock>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
			Container.Bind<EnteredWordHandler>().ToSelf().AsSingle().NonLazy();
			Container.Bind<IRepeatGameProvider>().To<RepeatGameProvider>().AsSingle();
			Container.Bind<GameEventProvider>().ToSelf().AsSingle().NonLazy();
			Container.Bind<IGameEventHandler>().To<GameEventHandlerMock>().AsSingle().NonLazy();
			Container.Bind<GameStarter>().AsSingle().NonLazy();

			// BindInterfacesTo exposes MoneyService only through its interfaces, so the concrete
			// class itself cannot be injected.
			Container.BindInterfacesTo<MoneyService>().AsSingle();
			Container.Bind<IGameController>().To<GameController>().AsSingle();

			Container.BindInterfacesTo<GameProcessController>().AsSingle().NonLazy();

			Container.BindInterfacesTo<SelectedTileStorage>().AsSingle();

		}
	}
}
