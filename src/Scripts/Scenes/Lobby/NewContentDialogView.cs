/*
 * Dialog announcing a newly available resource, showing its icon from the "tile_sprites" asset
 * bundle and, for tile resources, their localized set and title. The shown resource stays readable
 * through Resource after the dialog opens.
 */
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.UI;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Scenes.Lobby
{
    internal class NewContentDialogView : MessageBoxBase
    {
        [SerializeField] private Image _itemIcon;
        [SerializeField] private TextMeshProUGUI _itemSetText;
        [SerializeField] private TextMeshProUGUI _itemTitleText;

        private AssetBundleService _assetBundleService;

        public ResourceBase Resource { get; private set; }

        [Inject]
        private void Init(AssetBundleService assetBundleService)
        {
            _assetBundleService = assetBundleService;
        }

        public void Show(ResourceBase resource)
        {
            Resource = resource;
            // Only tile resources set the two texts; for any other resource type the texts keep
            // whatever they showed last time.
            if (resource is TileResourceDto tileResource)
            {
                _itemSetText.text = LocalizationManager.GetTranslation(tileResource.Category);
                _itemTitleText.text = LocalizationManager.GetTranslation(tileResource.NameId);
            }
            Show();

            // The resource's Info.Id is used as the sprite name in the bundle, so resource must
            // not be null.
            _assetBundleService.LoadSpriteToImage(_itemIcon, "tile_sprites", Resource.Info.Id);
        }
    }
}
