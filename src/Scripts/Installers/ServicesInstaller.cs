/*
 * Registers service components assigned in the inspector so that other objects can inject them by
 * their concrete type.
 */
using Assets.Scripts.Scenes.Start;
using Assets.Scripts.Analytics;
using Assets.Scripts.Services.PushNotifications;
using Assets.Scripts.Services;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Installers
{
    public class ServicesInstaller : MonoInstaller
    {
        [SerializeField] private FbService _fbService;
        [SerializeField] private GoogleService _googleService;
        [SerializeField] private AmazonAnalyticsController _amazonAnalyticsController;
        [SerializeField] private AppsFlyerController _appsFlyerController;
        [SerializeField] private PushNotificationsController _pushNotificationsController;
        [SerializeField] private RewardedVideoController _rewardedVideoController;

        public override void InstallBindings()
        {
            // FromInstance returns exactly these scene objects, and no separate AsSingle is
            // needed.
            Container.Bind<FbService>().ToSelf().FromInstance(_fbService);
            Container.Bind<GoogleService>().ToSelf().FromInstance(_googleService);
            Container.Bind<AmazonAnalyticsController>().ToSelf().FromInstance(_amazonAnalyticsController);
            Container.Bind<AppsFlyerController>().ToSelf().FromInstance(_appsFlyerController);
            Container.Bind<PushNotificationsController>().ToSelf().FromInstance(_pushNotificationsController);
            Container.Bind<RewardedVideoController>().ToSelf().FromInstance(_rewardedVideoController);

            // Zenject does not inject into instances supplied through FromInstance by itself.
            // QueueForInject fills their inject members while the container initializes, before
            // they are resolved. Removing a line here leaves that component's dependencies unset.
            Container.QueueForInject(_fbService);
            Container.QueueForInject(_googleService);
            Container.QueueForInject(_amazonAnalyticsController);
            Container.QueueForInject(_appsFlyerController);
            Container.QueueForInject(_pushNotificationsController);
            Container.QueueForInject(_rewardedVideoController);
        }
    }
}
