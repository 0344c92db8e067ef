/*
 * Binds the scene's CollectionController instance, assigned in the inspector, into the Zenject
 * container, along with one shared TileSetIdToTileSetNameMapper that the controller receives
 * through injection.
 */
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.Collections
{
    public class CollectionInstaller: MonoInstaller
    {
        [SerializeField] CollectionController _collectionController;

        public override void InstallBindings()
        {
            Container.Bind<CollectionController>()
                .ToSelf()
                .FromInstance(_collectionController);

            Container.Bind<TileSetIdToTileSetNameMapper>()
                .ToSelf()
                .AsSingle();
        }
    }
}
