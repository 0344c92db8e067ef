using Assets.Scripts.Configuration;
using Assets.Scripts.Localization;
using Assets.Scripts.Scenes;
using Assets.Scripts.Services;
using Assets.Scripts.UI;
using Assets.Scripts.Utils;
using I2.Loc;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Installers
{
    public class ProjectInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            // AsyncProcessor gets its own new GameObject and is created at container start-up.
            Container.Bind<AsyncProcessor>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.Bind<AssetBundleService>().ToSelf().AsSingle().NonLazy();
            Container.Bind<ILocalizationService>().To<LocalizationService>().AsSingle();
            Container.Bind<ISettingStorage>().To<SettingStorage>().AsSingle();
            // Binds ApplicationSetup to its own type and to all of its interfaces, all sharing one
            // instance that is created eagerly.
            Container.BindInterfacesAndSelfTo<ApplicationSetup>().AsSingle().NonLazy();

            Container.Bind<IImageLoaderService>().To<ImageLoaderService>().AsSingle();
            Container.Bind<IAvatarImageService>().To<AvatarImageService>().AsSingle();

            // Every IBuildConfig consumer receives BuildConfigProd, because no other configuration
            // is chosen here.
            Container.Bind<IBuildConfig>().To<BuildConfigProd>().AsSingle();
        }
    }
}
