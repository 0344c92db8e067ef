/*
 * Loads an arena-specific logo sprite from an asset bundle and publishes it as a one-entry skin
 * set whenever the game controller reports an arena being picked or entered. The constructor
 * subscribes to five controller events and registers this loader with the skin manager, and
 * Dispose undoes exactly those six steps, so it must be called to stop further loads. Each event
 * handler works out an arena id and passes it to Load. Load asks the bundle service for the
 * sprite, and the bundle service's callback raises SkinLoaded with the sprite stored under the
 * "logo_bg" key.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.Scenes.Lobby;
using UnityEngine;

namespace Assets.Scripts.UI.Skin
{
    public class CurrentArenaImagesLoader : INewSkinLoader, IDisposable
    {
        public event EventHandler<SkinLoadedArgs> SkinLoaded;

        /// <summary>
        /// Turns an arena id into the bundle name and asset name of that arena's icon. It is
        /// static, so all loader instances share one builder.
        /// </summary>
        private static readonly IAssetNameBuilder LogoNameBuilder = new ArenaIconAssetNameBuilder();
        private readonly ISkinManagerService _skinManagerService;
        private readonly IGameController _gameController;
        private readonly AssetBundleService _assetBundleService;

        /// <summary>
        /// Key of the single entry in each published SkinSet; skin consumers find the sprite under
        /// this key.
        /// </summary>
        private const string LOGO_ELEMENT_ID = "logo_bg";

        private static readonly IAssetNameBuilder BackNameBuilder = new BackgroundSpriteAssetNameBuilder();

        public CurrentArenaImagesLoader(IGameController gameController, ISkinManagerService skinManagerService, AssetBundleService assetBundleService)
        {
            _gameController = gameController;
            _skinManagerService = skinManagerService;
            _assetBundleService = assetBundleService;

            _gameController.ArenaSelectedToPlay += OnArenaSelected;
            _gameController.SearchGameActivated += OnSearchGameActivated;
            _gameController.StartingGame += OnGameStarting;
            // Restoring a game reuses the starting handler because both events carry a
            // StartingGameArgs with the arena id.
            _gameController.RestoringGame += OnGameStarting;
            _gameController.PlayoffActivated += OnPlayoffActivated;
            _skinManagerService.RegisterSkinLoader(this);
        }

        public void Dispose()
        {
            _gameController.ArenaSelectedToPlay -= OnArenaSelected;
            _gameController.SearchGameActivated -= OnSearchGameActivated;
            _gameController.StartingGame -= OnGameStarting;
            _gameController.RestoringGame -= OnGameStarting;
            _gameController.PlayoffActivated -= OnPlayoffActivated;
            _skinManagerService.UnRegisterSkinLoader(this);
        }

        private void OnGameStarting(object sender, StartingGameArgs e)
        {
            Load(e.ArenaId);
        }

        private void OnSearchGameActivated(object sender, EventArgs e)
        {
            // This event carries no arena, so the controller's last selected arena id is used
            // instead.
            Load(_gameController.LastSelectedArenaId);
        }

        private void OnPlayoffActivated(string arenaId)
        {
            Load(arenaId);
        }

        private void OnArenaSelected(object sender, ArenaSelectedArgs e)
        {
            Load(e.Arena.Info.Id);
        }

        /// <summary>
        /// The skin id is treated as an arena id and passed to the logo name builder.
        /// </summary>
        public void Load(string skinId)
        {
            LoadIconFromBundle(LogoNameBuilder, skinId, LOGO_ELEMENT_ID);
        }

        private void LoadIconFromBundle(IAssetNameBuilder nameBuilder, string arenaId, string key)
        {
            // SkinLoaded is raised only inside this callback, so it fires only if and when the
            // bundle service calls back with the sprite.
            _assetBundleService.LoadSprite(nameBuilder.BundleName, nameBuilder.GetAssetName(arenaId), (Sprite sprite)=>
            {
                OnSkinLoaded(new SkinLoadedArgs(new SkinSet(new Dictionary<string, object>
                {
                    {key, sprite}
                })));
            });
        }


        protected virtual void OnSkinLoaded(SkinLoadedArgs e)
        {
            // Copying the delegate to a local first keeps a subscriber that leaves between the
            // null check and the call from causing a null invocation.
            var handler = SkinLoaded;
            if (handler != null)
                handler(this, e);
        }
    }
}
