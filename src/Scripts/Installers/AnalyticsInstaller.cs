/*
 * Registers analytics event trackers, analytics providers and the achievements chain as Zenject
 * singletons. The NonLazy trackers are built as soon as the container starts; the other bindings
 * are created only when something first injects them.
 */
using Assets.Scripts.Analytics;
using Zenject;

namespace Assets.Scripts.Installers
{
	public class AnalyticsInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.Bind<BusinessEventTracker>().ToSelf().FromNew().AsSingle().NonLazy();
			Container.Bind<CommonEventTracker>().ToSelf().AsSingle().NonLazy();
			Container.Bind<ProgressionEventTracker>().ToSelf().AsSingle().NonLazy();
			Container.Bind<ResourceEventTracker>().ToSelf().AsSingle().NonLazy();
			Container.Bind<UserFlowEventTracker>().ToSelf().AsSingle().NonLazy();

			// Both bindings share the IAnalyticsProvider contract, so injecting a list of it
			// yields both instances, while a single IAnalyticsProvider injection would be
			// ambiguous.
			Container.Bind<IAnalyticsProvider>().To<AmazonAnalyticsProvider>().AsSingle();
			Container.Bind<IAnalyticsProvider>().To<FbAnalyticsProvider>().AsSingle();

			Container.Bind<AnalyticsService>().ToSelf().AsSingle();

			Container.Bind<AppsFlyerEventTracker>().ToSelf().AsSingle().NonLazy();

			Container.Bind<global::Achievements.AchievementsTracker>().ToSelf().AsSingle().NonLazy();
			Container.Bind<global::Achievements.IAchievementsProvider>().To<global::Achievements.GooglePlayAchievementsProvider>().AsSingle();
			Container.Bind<global::Achievements.AchievementsService>().ToSelf().AsSingle();
		}
	}
}
