/*
 * Binds the production main game services as singletons: word handling, game events, game start,
 * power-up and bonus providers, and score and definition lookups.
 */
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Network.DataProviders.PowerupsProviders;
using Assets.Scripts.Scenes;
using Assets.Scripts.Scenes.MainGame;
using Assets.Scripts.Scenes.Shop;
using Zenject;

namespace Assets.Scripts.Installers
{
	public class MainGameInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.Bind<IIntellectEvaluator>().To<IntellectEvaluator>().AsSingle().NonLazy();
			Container.Bind<EnteredWordHandler>().ToSelf().AsSingle().NonLazy();
			Container.Bind<IRepeatGameProvider>().To<RepeatGameProvider>().AsSingle();
			Container.Bind<GameEventProvider>().ToSelf().AsSingle().NonLazy();
			// IGameEventHandler resolves to the same GameEventProvider instance bound above rather
			// than to a second copy.
			Container.Bind<IGameEventHandler>().To<GameEventProvider>().FromResolve();
			Container.Bind<GameStarter>().AsSingle().NonLazy();

			Container.Bind<IBonusCharDataProvider>().To<BonusCharProvider>().AsSingle();

			Container.Bind<IHelpEventHandler>().To<HelpDataProvider>().AsSingle();
			// One AddTimeDataProvider instance fills both contracts; as an ITickable, it is ticked
			// every frame by Zenject's tickable manager.
			Container.Bind(typeof(ITickable), typeof(ITimeIncreaseEventHandler)).To<AddTimeDataProvider>().AsSingle();

			Container.Bind<IShowOpponentWordProvider>().To<ShowWordProvider>().AsSingle();
			Container.Bind<IPowerUpPackProvider>().To<PowerUpProviderPack>().AsSingle();

			Container.Bind<ICharScoreProvider>().To<CharScoreProvider>().AsSingle();
			Container.Bind<IWordDefinitionProvider>().To<WordDefinitionProvider>().AsSingle();

		}
	}
}
