/*
 * Binds IGameStateSyncProvider to a single GameStateReceiver component created on its own new
 * GameObject when first resolved.
 */
using Assets.Scripts.Network.DataProviders;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Installers
{
    public class SyncStateProviderInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<IGameStateSyncProvider>()
                .To<GameStateReceiver>()
                .FromNewComponentOnNewGameObject()
                .AsSingle();
        }
    }
}
