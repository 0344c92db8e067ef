/*
 * Registers every service the lobby scene uses with the Zenject container, mostly as one shared
 * instance per container, and hands the scene's own UI controllers to the container so other
 * classes can have them injected. Bindings marked NonLazy are built as soon as the container is
 * ready rather than on first use. GameEventDispatcher is built once on a new GameObject and then
 * exposed under IPeer and IGameEventDispatcher, so both resolve to that same object. Skin-system
 * and maintenance bindings are added last through their own installers on the same container.
 */
using Assets.Scripts.Achievements;
using Assets.Scripts.BackButton;
using Assets.Scripts.Errors;
using Assets.Scripts.Installers;
using Assets.Scripts.Network;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Network.DataProviders.PowerupsProviders;
using Assets.Scripts.Quests.Provider;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.Scenes.Leaderboards;
using Assets.Scripts.Scenes.LongOperation;
using Assets.Scripts.Scenes.MainGame;
using Assets.Scripts.Scenes.MainGame.PowerUps;
using Assets.Scripts.Services;
using Assets.Scripts.Services.PushNotifications;
using Assets.Scripts.Utils;
using Assets.Scripts.Scenes.Start;
using Zenject;
using Assets.Scripts.Leaderboard.Providers;
using Assets.Scripts.Leaderboard.Services;
using Assets.Scripts.UI.Chat;
using Assets.Scripts.Tutorial.Controller;
using UnityEngine;
using Assets.Scripts.UI;

namespace Assets.Scripts.Scenes.Lobby
{
    /// <summary>
    /// Scene installer whose serialized controller references must be assigned in the inspector
    /// before the scene runs, because they are bound as they are.
    /// </summary>
    public class LobbyInstaller : MonoInstaller
    {
        [SerializeField] private LeaderboardsController _leaderboardsController;
        [SerializeField] private PopupQueueController _popupQueueController;
        [SerializeField] private SpecialOffersController _specialOffersController;
        [SerializeField] private UserAchievementsController _userAchievementsController;
        [SerializeField] private LobbyController _lobbyController;

        /// <summary>
        /// Zenject calls this while building the scene container; bindings only register recipes,
        /// so their order matters only where one binding refers to another, as at the FromResolve
        /// pair below.
        /// </summary>
        public override void InstallBindings()
        {
            Container.Bind<IAuthenticationProvider>().To<AuthenticationProvider>().AsSingle();
            Container.Bind<IAuthService>().To<AuthService>().AsSingle();
            Container.Bind<ProfileManager>().ToSelf().AsSingle();
            Container.Bind<FbBinder>().ToSelf().AsSingle();
            Container.Bind<GoogleBinder>().ToSelf().AsSingle();
            // BindInterfacesTo exposes ErrorService only through the interfaces it implements;
            // asking the container for the concrete class itself would not resolve from this
            // binding.
            Container.BindInterfacesTo<ErrorService>().AsSingle();
            Container.BindInterfacesTo<BackButtonAndroidProvider>().AsSingle();
            // BindInterfacesAndSelfTo lets GameDataLoader be injected both as its concrete type
            // and through each of its interfaces, all sharing one instance.
            Container.BindInterfacesAndSelfTo<GameDataLoader>().AsSingle();
            Container.Bind<IRealMoneyStoreService>().To<RealMoneyStoreService>().AsSingle();
            Container.Bind<IRealMoneyStoreReceiptValidator>().To<RealMoneyStoreReceiptValidator>().AsSingle();
            Container.Bind<IStoreCheckoutProvider>().To<StoreCheckoutProvider>().AsSingle();
            Container.Bind<IStatisticDataProvider>().To<StatisticDataProvider>().AsSingle();
            Container.Bind<ITimeBonusService>().To<TimeBonusService>().AsSingle();
            Container.Bind<IAsyncUserInfoProvider>().To<UserInfoProvider>().AsSingle();
            Container.Bind<IUserAchievementsService>().To<UserAchievementsService>().AsSingle();
            Container.Bind<IUserAchievementsProvider>().To<UserAchievementsProvider>().AsSingle();
            // NonLazy forces PlayerInfoUpdater to be created at install time even if nothing
            // injects it.
            Container.BindInterfacesAndSelfTo<PlayerInfoUpdater>().AsSingle().NonLazy();
            Container.Bind<IPlayerVideoStatusProvider>().To<PlayerVideoStatusProvider>().AsSingle();
            Container.BindInterfacesAndSelfTo<LoadingScreenController>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<LongOperationService>().AsSingle();
            Container.BindInterfacesTo<MoneyService>().AsSingle();
            Container.BindInterfacesTo<LevelUpService>().AsSingle();
            Container.Bind<IPushNotificationsDataProvider>().To<PushNotificationsDataProvider>().AsSingle();
            Container.Bind<IPushNotificationsService>().To<PushNotificationsService>().AsSingle().NonLazy();
            // Creates a new GameObject carrying a PauseStateProvider component instead of calling
            // a constructor; NonLazy makes that object exist from scene start.
            Container.Bind<IPauseStateProvider>().To<PauseStateProvider>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.Bind<PauseHandler>().ToSelf().AsSingle().NonLazy();
            Container.BindInterfacesTo<BackButtonService>().AsSingle();
            Container.Bind<IGameController>().To<GameController>().AsSingle();
            Container.BindInterfacesTo<GameProcessController>().AsSingle().NonLazy();
            Container.Bind<IPowerUpsMonitor>().To<PowerUpsMonitor>().AsSingle();
            Container.BindInterfacesTo<UserPowerupsInfoProvider>().AsSingle();
            // Bind without To or ToSelf binds HeartBeat to itself.
            Container.Bind<HeartBeat>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<ConnectionLostHandler>().AsSingle().NonLazy();
            Container.Bind<ErrorHandler>().ToSelf().AsSingle().NonLazy();
            // FromInstance reuses the object already placed in the scene, so no new one is created
            // and AsSingle is not needed.
            Container.Bind<PopupQueueController>().ToSelf().FromInstance(_popupQueueController);
            Container.Bind<SpecialOffersController>().ToSelf().FromInstance(_specialOffersController);
            Container.Bind<LeaderboardsController>().ToSelf().FromInstance(_leaderboardsController);
            Container.Bind<UserAchievementsController>().ToSelf().FromInstance(_userAchievementsController);
            Container.Bind<INativeSharingService>().To<NativeSharingService>().AsSingle();
            Container.Bind<IShareInviteFriendService>().To<ShareInviteFriendService>().AsSingle();
            Container.Bind<MoneyChecker>().ToSelf().AsSingle();
            Container.Bind<TutorialController>().ToSelf().AsSingle();
            // The concrete dispatcher must be bound here first, because the two FromResolve
            // bindings below look it up instead of creating their own.
            Container.Bind<GameEventDispatcher>().ToSelf().FromNewComponentOnNewGameObject().AsSingle();
            // FromResolve forwards IPeer to the GameEventDispatcher bound above, so peer and
            // dispatcher users share one component.
            Container.Bind<IPeer>().To<GameEventDispatcher>().FromResolve();
            Container.Bind<IGameEventDispatcher>().To<GameEventDispatcher>().FromResolve();
            Container.BindInterfacesTo<GWMClient>().AsSingle();
            Container.Bind<ISearchScreenDataProvider>().To<SearchScreenDataProvider>().AsSingle();
            Container.BindInterfacesTo<SelectedTileStorage>().AsSingle();
            Container.BindInterfacesTo<ConnectionManager>().AsSingle();
            Container.Bind<IServerTimeProvider>().To<ServerTimeProvider>().AsSingle();
            Container.Bind<IHourlyBonusInfoProvider>().To<HourlyBonusInfoProvider>().AsSingle();
            Container.Bind<ISpecialOfferProvider>().To<SpecialOfferProvider>().AsSingle();
            Container.Bind<IRewardedActionProvider>().To<RewardedActionProvider>().AsSingle();
            Container.Bind<ILeaderboardInfoProvider>().To<LeaderboardInfoProvider>().AsSingle();
            Container.Bind<ILeaderboardService>().To<LeaderboardService>().AsSingle();
            Container.BindInterfacesTo<RewardedVideoService>().AsSingle();
            Container.Bind<InterstitialVideoController>().ToSelf().AsSingle();
            Container.BindInterfacesTo<InterstitialVideoService>().AsSingle();
            Container.Bind<IChatMessageDataProvider>().To<ChatMessageDataProvider>().AsSingle();
            Container.Bind<IChatService>().To<ChatService>().AsSingle();
            Container.Bind<IQuestsProvider>().To<QuestsProvider>().AsSingle();
            Container.Bind<LobbyController>().ToSelf().FromInstance(_lobbyController);

            // These run after the bindings above on the same container, so they can rely on
            // anything registered here.
            SkinSystemInstaller.Install(Container);
            MaintenanceInstaller.Install(Container);
        }
    }
}
