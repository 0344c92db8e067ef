/*
 * Registers skin services. CurrentTileSkinLoader is one eager singleton that also serves
 * ISelectedTileSkinProvider through FromResolve. CurrentArenaImagesLoader is also created eagerly.
 */
using Assets.Scripts.UI.Skin;
using Zenject;

namespace Assets.Scripts.Installers
{
    public class SkinSystemInstaller : Installer<SkinSystemInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesTo<NewSkinManager>().AsSingle();
            Container.Bind<CurrentTileSkinLoader>().AsSingle().NonLazy();
            Container.Bind<ISelectedTileSkinProvider>().To<CurrentTileSkinLoader>().FromResolve();
            Container.Bind<CurrentArenaImagesLoader>().AsSingle().NonLazy();
        }
    }
}
