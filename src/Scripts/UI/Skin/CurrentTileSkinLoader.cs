using System;
using System.Collections.Generic;
using Assets.Scripts.Scenes;
using UnityEngine;

namespace Assets.Scripts.UI.Skin
{
    /// <summary>
    /// Loads the sprite of the player's selected tile set from the tile asset bundle, at start and
    /// each time the selection changes, and sends it to the skin manager as the tile element.
    /// </summary>
    public class CurrentTileSkinLoader : ISelectedTileSkinProvider, INewSkinLoader, IDisposable
    {
        public event EventHandler<SkinLoadedArgs> SkinLoaded;

        private const string TILE_BUNDLE_NAME = "tile_sprites";
        private const string TILE_ELEMENT_ID = "tile";

        private readonly ISelectedTileStorage _tileStorage;
        private readonly ISkinManagerService _skinManagerService;
        private readonly AssetBundleService _assetBundleService;

        public CurrentTileSkinLoader(ISelectedTileStorage tileStorage, ISkinManagerService skinManagerService, AssetBundleService assetBundleService)
        {
            _tileStorage = tileStorage;
            _skinManagerService = skinManagerService;
            _assetBundleService = assetBundleService;

            _tileStorage.SelectedTileChanged += OnSelectedTileChanged;
            _skinManagerService.RegisterSkinLoader(this);
            Load();
        }

        public void Dispose()
        {
            _tileStorage.SelectedTileChanged -= OnSelectedTileChanged;
            _skinManagerService.UnRegisterSkinLoader(this);
        }

        private void OnSelectedTileChanged(object sender, EventArgs e)
        {
            Load();
        }

        /// <summary>
        /// With no tile selected yet nothing is loaded.
        /// </summary>
        private void Load()
        {
            var tile = _tileStorage.SelectedTile;
            if (tile == null)
            {
                return;
            }

            _assetBundleService.LoadSprite(TILE_BUNDLE_NAME, tile.Info.Id, (Sprite sprite) =>
            {
                OnSkinLoaded(new SkinLoadedArgs(new SkinSet(new Dictionary<string, object>
                {
                    {TILE_ELEMENT_ID, sprite}
                })));
            });
        }

        protected virtual void OnSkinLoaded(SkinLoadedArgs e)
        {
            SkinLoaded?.Invoke(this, e);
        }
    }
}
