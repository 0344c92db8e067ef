/*
 * Installs two bot clients and the controller that configures them.
 */
using Assets.Scripts.Network.Client;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Domain;
using UnityEngine;
using Zenject;

namespace Assets.Scenes.Test
{
    public class BotInstaller : Installer<BotInstaller>
    {
        public override void InstallBindings()
        {
            //bots

            Container.Bind<FakeClient>().To<FakeClient>().FromNewComponentOnNewGameObject().AsCached().NonLazy();
            // A second identical binding makes a second cached instance on its own new GameObject.
            // Injecting List<FakeClient> collects both, and BotSettingController needs that
            // because it indexes two bots.
            Container.Bind<FakeClient>().To<FakeClient>().FromNewComponentOnNewGameObject().AsCached().NonLazy();
            Container.BindInterfacesAndSelfTo<BotSettingController>().AsSingle().NonLazy();
        }
    }
}
