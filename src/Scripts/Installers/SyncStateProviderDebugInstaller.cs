/*
 * Supplies IGameStateSyncProvider from GameStateReceiverMock, a component on a new GameObject, in
 * place of the GameStateReceiver binding.
 */
using Assets.Scenes.Test.Mocks;
using Assets.Scripts.Network.DataProviders;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Installers
{
    public class SyncStateProviderDebugInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<IGameStateSyncProvider>()
                .To<GameStateReceiverMock>()
                .FromNewComponentOnNewGameObject()
                .AsSingle();
        }
    }
}
