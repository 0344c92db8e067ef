/*
 * Displays one tile in the collection scroller: its title, an icon from an asset bundle, a
 * selected marker, and distance-based alpha and scale effects tied to two anchors. SetData stores
 * the tile and anchors and refreshes every visual. TilesCreator calls it after instantiation, and
 * this view calls it again when game data reloads or an unlock includes this tile. The selected
 * marker also follows the selected-tile storage's change event. SetData reads the storage's
 * selected tile id, so a selected tile must exist by then.
 */
using System;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Network;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.UI.Utils;
using Zenject;
using Assets.Scripts.Scenes.Lobby;
using Assets.Scripts.UI;

namespace Assets.Scripts.Scenes.Collections
{
    public class TileResourceView: MonoBehaviour
    {
        [SerializeField]
        private ResourceView                    _resourceView;
        [SerializeField]
        private TextMeshProUGUI                 _titleText;
        [SerializeField]
        private Image                           _icon;
        [SerializeField]
        private Image                           _selectedIcon;
        [SerializeField]
        private DistanceScalerAlpha             _scalerAlpha;
        [SerializeField]
        private DistanceScalerScale             _scalerDistance;
        [SerializeField]
        private DistanceScalerAlpha             _scalerShadow;
        [SerializeField]
        private DistanceScalerScale             _scalerTitle;

        /// <summary>
        /// Both anchors are kept so that the reload and unlock handlers can call SetData again with
        /// the same anchors.
        /// </summary>
        private Transform                       _tileAnchor;
        private Transform                       _shadowAnchor;
        private ISelectedTileStorage            _tileStorage;
        private IResourceOwnershipService       _ownershipService;
        private IResourceAvailabilityService    _availabilityService;
        private GameDataLoader                  _gameDataLoader;
        private AssetBundleService              _assetBundleService;

        /// <summary>
        /// Null until the first SetData, which is why the handlers check it before use.
        /// </summary>
        public TileResourceDto Data { get; private set; }
        
        [Inject]
        private void Init(
            ISelectedTileStorage tileStorage,
            IResourceOwnershipService ownershipService,
            IResourceAvailabilityService availabilityService,
            GameDataLoader gameDataLoader,
            AssetBundleService assetBundleService)
        {
            _gameDataLoader                         = gameDataLoader;
            _availabilityService                    = availabilityService;
            _ownershipService                       = ownershipService;
            _tileStorage                            = tileStorage;
            _assetBundleService                     = assetBundleService;

            _gameDataLoader.GameDataLoaded          += GameDataLoaderOnGameDataLoaded;
            _availabilityService.PlayerResourcesUnlocked += OnUnlocked;
            _tileStorage.SelectedTileChanged        += OnSelectedUpdated;
        }

        void OnDestroy()
        {
            _gameDataLoader.GameDataLoaded          -= GameDataLoaderOnGameDataLoaded;
            _availabilityService.PlayerResourcesUnlocked -= OnUnlocked;
            _tileStorage.SelectedTileChanged        -= OnSelectedUpdated;
        }

        private void GameDataLoaderOnGameDataLoaded(object sender, EventArgs args)
        {
            if (Data == null)
            {
                return;
            }

            // A fresh copy from the ownership service replaces Data. A resource that is not a
            // TileResourceDto becomes null through the as cast.
            var tileResourceDto = _ownershipService.GetResource(Data.Info.Id) as TileResourceDto;
            SetData(tileResourceDto, _tileAnchor, _shadowAnchor);
        }

        private void OnUnlocked(object sender, PlayerResourcesUnlockedArgs e)
        {
            // Acts only when this tile's id is among the unlocked keys, and re-runs SetData with
            // the same Data to refresh the visuals.
            if (Data != null && e.UnlockedResources.ContainsKey(Data.Info.Id))
                SetData(Data, _tileAnchor, _shadowAnchor);
        }

        private void OnSelectedUpdated(object sender, EventArgs e)
        {
            if (_selectedIcon != null)
            {
                // Reads Data without a null check, so it relies on SetData having run before the
                // selected tile changes.
                _selectedIcon.gameObject.SetActive(IsCurrentTile(_tileStorage.SelectedTile.Info.Id));
            }
        }

        private bool IsCurrentTile(string tileId)
        {
            // Ordinal comparison that accepts null on either side.
            return string.Equals(Data.Info.Id, tileId);
        }

        public void SetData(TileResourceDto data, Transform tileAnchor, Transform shadowAnchor)
        {
            _shadowAnchor               = shadowAnchor;
            _tileAnchor                 = tileAnchor;
            Data                   = data;

            // The alpha, scale and title scalers follow the tile anchor; only the shadow scaler
            // follows the shadow anchor.
            _scalerAlpha.Anchor         = tileAnchor;
            _scalerDistance.Anchor      = tileAnchor;
            _scalerShadow.Anchor        = shadowAnchor;
            _scalerTitle.Anchor         = tileAnchor;

            var isCurrent               = IsCurrentTile(_tileStorage.SelectedTile.Info.Id);

            if (_titleText != null)
            {
                // NameId is a localization key and is translated again on each SetData call.
                _titleText.text         = LocalizationManager.GetTranslation(Data.NameId);
            }

            if (_selectedIcon != null)
            {
                _selectedIcon.gameObject.SetActive(isCurrent);
            }

            // A null or empty id skips icon loading. Otherwise the sprite named by the id is
            // loaded from the tile_sprites bundle into the image.
            if (!string.IsNullOrEmpty(Data.Info.Id)) {
                if (_icon != null) {
                    _assetBundleService.LoadSpriteToImage(_icon, "tile_sprites", Data.Info.Id);
                }
            }

            _resourceView.Data              = Data.Info;
        }
    }
}
