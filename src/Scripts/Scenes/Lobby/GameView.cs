/*
 * Drives one arena tile in the lobby. SetData shows the entry price with a soft or hard currency
 * icon, the lock state from the availability service, resource details, an icon from an asset
 * bundle and the anchors of the distance scalers. Events then keep the tile current: a finished
 * game data load looks the arena up again by id and reapplies it with the existing anchors. An
 * unlock for this id enables the tile, and a click asks the game controller for arena help.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Network;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Scenes.Lobby
{
    public class GameView : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI _bet;
        [SerializeField]
        private Button _pressHandler;
        [SerializeField]
        private GrayScaleEffect _grayscaleEffect;

        [SerializeField]
        private Transform _arenaTransform;
        [SerializeField]
        private Image _iconImage;
        [SerializeField]
        private ResourceView _resourceView;

        [SerializeField]
        private DistanceScalerAlpha _scalerAlpha;
        [SerializeField]
        private DistanceScalerScale _scalerScale;

        [SerializeField]
        private GameObject _softBetIconGO;
        [SerializeField]
        private GameObject _hardBetIconGO;
        
        private ArenaResourceDto _data;
        private IResourceAvailabilityService _availabilityService;
        private GameDataLoader _gameDataLoader;
        private IResourceService _resourceService;
        private IGameController _gameController;
        private AssetBundleService _assetBundleService;

        /// <summary>
        /// Shared by every GameView instance.
        /// </summary>
        private static readonly IAssetNameBuilder _nameBuilder = new ArenaIconAssetNameBuilder();

        /// <summary>
        /// Write only: locking disables the button and turns the grayscale effect fully on, and
        /// unlocking reverses both.
        /// </summary>
        private bool IsLocked
        {
            set
            {
                _pressHandler.interactable = !value;
                _grayscaleEffect.EffectAmount =  value? 1 : 0;
            }
        }

        public Transform ArenaTransform
        {
            get
            {
                return _arenaTransform;
            }
        }
        
        /// <summary>
        /// Handlers added here are removed in OnDestroy, so a destroyed tile stops reacting to
        /// loads, unlocks and clicks.
        /// </summary>
        [Inject]
        // ReSharper disable once UnusedMember.Local
        // this method is called once by Zenject
        private void Init(IResourceAvailabilityService availabilityService,
                          GameDataLoader gameDataLoader,
                          IResourceService resourceService,
                          IGameController gameController,
                          AssetBundleService assetBundleService)
        {
            _resourceService = resourceService;
            _gameDataLoader = gameDataLoader;
            _availabilityService = availabilityService;
            _assetBundleService = assetBundleService;
            _gameController = gameController;
            _gameDataLoader.GameDataLoaded += GameDataLoaderOnGameDataLoaded;
            _availabilityService.PlayerResourcesUnlocked += OnUnlocked;
            _pressHandler.onClick.AddListener(OnClickHandler);
        }

        private void OnDestroy()
        {
            _gameDataLoader.GameDataLoaded -= GameDataLoaderOnGameDataLoaded;
            _availabilityService.PlayerResourcesUnlocked -= OnUnlocked;
            _pressHandler.onClick.RemoveListener(OnClickHandler);
        }

        private void GameDataLoaderOnGameDataLoaded(object sender,
                                                    System.EventArgs eventArgs)
        {
            if (_data == null)
            {
                return;
            }
            // When the lookup does not yield an ArenaResourceDto, SetData stores null and the tile
            // then ignores later loads, unlocks and clicks.
            var newData = _resourceService.GetResourceById(_data.Info.Id) as ArenaResourceDto;
            // Reads the anchors already set on the scalers, preferring the alpha scaler, so the
            // refresh keeps the current anchors; if both scalers exist, the scale scaler receives
            // the alpha scaler's anchors.
            Transform colorAnchor = _scalerAlpha != null ? _scalerAlpha.Anchor
                                    : _scalerScale != null ? _scalerScale.Anchor : null;
            Transform arenaAnchor = _scalerAlpha != null ? _scalerAlpha.BaseAnchor
                                    : _scalerScale != null ? _scalerScale.BaseAnchor : null;
            SetData(newData, colorAnchor, arenaAnchor);
        }

        private void OnUnlocked(object sender,
                                PlayerResourcesUnlockedArgs e)
        {
            // Ignores unlocks for other arenas or before data is set.
            if (_data == null || !e.UnlockedResources.ContainsKey(_data.Info.Id))
            {
                return;
            }
            IsLocked = false;
        }

        public void SetData(ArenaResourceDto data,
                            Transform colorAnchor,
                            Transform arenaAnchor)
        {
            _data = data;
            // A null entry keeps the previous visuals, but loads, unlocks and clicks return early
            // until new data arrives.
            if (_data == null)
            {
                return;
            }
            // Each currency icon shows only for its own price type, so at most one is visible.
            _softBetIconGO.SetActive(_data.Info.Price.Type == PriceType.Soft);
            _hardBetIconGO.SetActive(_data.Info.Price.Type == PriceType.Hard);
            if (_bet != null)
            {
                _bet.text = NumberFormatter.ScaledThousands.Format(_data.Info.Price.Amount);
            }
            // Asked again on each SetData, so a refresh can lock or unlock the tile.
            IsLocked = _availabilityService.IsLocked(_data.Info.Id);

            _resourceView.Data = _data.Info;
            LoadIcon();
            if (_scalerAlpha != null)
            {
                _scalerAlpha.Anchor = colorAnchor;
                _scalerAlpha.BaseAnchor = arenaAnchor;
            }
            if (_scalerScale != null)
            {
                _scalerScale.Anchor = colorAnchor;
                _scalerScale.BaseAnchor = arenaAnchor;
            }
        }

        private void OnClickHandler()
        {
            if (_data == null)
            {
                return;
            }
            _gameController.ActivateArenaHelp(_data.Info.Id);
        }

        private void LoadIcon()
        {
            // The sprite name comes from the arena id and is loaded from the arena_logo_sprites
            // bundle into the icon image.
            var name = _nameBuilder.GetAssetName(_data.Info.Id);
            _assetBundleService.LoadSpriteToImage(_iconImage,
                                                  "arena_logo_sprites",
                                                  name);
        }

        /// <summary>
        /// Zenject factory type through which the container creates GameView instances.
        /// </summary>
        public class ArenaViewFactory : Factory<GameView>
        {
        }
    }
}
