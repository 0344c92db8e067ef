/*
 * Creates factories that instantiate shop item view prefabs under one shared parent, and binds a
 * sprite provider and ShopItemCreator. Each factory Create call makes a new copy of the prefab
 * parented to _parent and returns its view component with its dependencies injected.
 */
using Assets.Scripts.Scenes.Shop;
using Assets.Scripts.UI.Utils;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Installers
{
    public class ShopItemsCreatorInstaller : MonoInstaller
    {
        [SerializeField] private Transform _parent;
        [SerializeField] private ShopItemSoftView _softViewPrefab;
        [SerializeField] private ShopItemHardView _hardViewPrefab;
        [SerializeField] private ShopItemPowerupView _powerUpViewPrefab;
        [SerializeField] private SpriteByTagProvider _spriteByTagProvider;

        public override void InstallBindings()
        {
            Container.BindFactory<ShopItemSoftView, ShopItemSoftView.ShopItemSoftViewFactory>()
                .FromComponentInNewPrefab(_softViewPrefab)
                .UnderTransform(_parent);

            Container.BindFactory<ShopItemHardView, ShopItemHardView.ShopItemHardViewFactory>()
                .FromComponentInNewPrefab(_hardViewPrefab)
                .UnderTransform(_parent);

            Container.BindFactory<ShopItemPowerupView, ShopItemPowerupView.ShopItemPowerupViewFactory>()
                .FromComponentInNewPrefab(_powerUpViewPrefab)
                .UnderTransform(_parent);

            // Bound under the id "ShopSprites", so consumers must request it with that id.
            Container.Bind<SpriteByTagProvider>().WithId("ShopSprites").FromInstance(_spriteByTagProvider).AsSingle();

            // ShopItemCreator is built lazily by the container and can receive the three factories
            // and the sprite provider bound above.
            Container.Bind<ShopItemCreator>().AsSingle();
        }
    }
}
