/*
 * Shows a buy or a select button for the tile most recently reported by a trigger collider, and
 * forwards clicks to the shop and tile-selection services. A tile entering the trigger becomes the
 * current view and is removed from the new-content watcher's unlocked list. The buttons are worked
 * out from ownership, activity and lock status. They are worked out again when game data reloads,
 * when a resource is bought, and when a tile selection completes. Select starts a long operation,
 * and OnTileSelected finishes it when the provider reports back.
 */
using Assets.Scripts.Domain.Extensions;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.LongOperation;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Assets.Scripts.Scenes.Lobby;

namespace Assets.Scripts.Scenes.Collections
{
    public class TileActionButtonController: MonoBehaviour
    {
        [SerializeField]
        private PricedButton  _buyButton;
        
        [SerializeField]
        private Button  _selectButton;

        private ITileOperationProvider              _tileOperationProvider;
        /// <summary>
        /// The last tile view that entered the trigger. It is null until the first one arrives, and
        /// the event handlers skip their work while it is null.
        /// </summary>
        private TileResourceView                    _tileView;
        private IResourceOwnershipService           _ownershipService;
        private IResourceActivityService            _activityService;
        private IResourceAvailabilityService        _availabilityService;
        private IShopOperationService               _shopOperationService;
        private INewContentWatcher                  _newContentWatcher;
        private GameDataLoader                      _gameDataLoader;
        private ILongOperationService                _longOperationService;

        [Inject]
        private void Init(
            ITileOperationProvider tileOperationProvider,
            IResourceOwnershipService ownershipService,
            IResourceActivityService activityService,
            IResourceAvailabilityService availabilityService,
            IShopOperationService shopOperationService,
            INewContentWatcher newContentWatcher,
            GameDataLoader gameDataLoader,
            LongOperationService longOperationService)
        {
            _gameDataLoader                     = gameDataLoader;
            _gameDataLoader.GameDataLoaded      += GameDataLoaderOnGameDataLoaded;

            _newContentWatcher                  = newContentWatcher;
            _shopOperationService               = shopOperationService;
            _availabilityService                = availabilityService;
            _activityService                    = activityService;
            _ownershipService                   = ownershipService;
            _ownershipService.ResourceBought    += OnResourceBought;

            _tileOperationProvider              = tileOperationProvider;
            _tileOperationProvider.TileSelected += OnTileSelected;

            _longOperationService               = longOperationService;
        }

        private void GameDataLoaderOnGameDataLoaded(object sender, System.EventArgs eventArgs)
        {
            if (_tileView == null)
            {
                return;
            }

            // Reads the tile again from the ownership service, so the buttons use the reloaded
            // data rather than the view's copy. The as cast gives null if the resource is not a
            // TileResourceDto.
            var tileResourceDto = _ownershipService.GetResource(_tileView.Data.Info.Id) as TileResourceDto;
            UpdateButtons(tileResourceDto);
        }

        void OnDestroy()
        {
            if (_gameDataLoader != null) {
                _gameDataLoader.GameDataLoaded -= GameDataLoaderOnGameDataLoaded;
            }
        }

        private void OnResourceBought(object sender, ResourceBoughtArgs e)
        {
            if (_tileView == null)
            {
                return;
            }

            UpdateButtons(_tileView.Data);
        }
        
        private void OnTileSelected(object sender, TileSelectedArgs e)
        {
            // Finished before the null check, so the long operation started by Select ends even
            // when no tile view is set.
            _longOperationService.FinishLongOperation(LongOperationType.TileOperation);
            
            if (_tileView == null)
            {
                return;
            }

            UpdateButtons(_tileView.Data);
        }

        public void OnBuy()
        {
            if (_tileView != null)
            {
                _shopOperationService.Buy(_tileView.Data);
            }
        }
        
        public void Select()
        {
            if (_tileView != null)
            {
                // Paired with FinishLongOperation in OnTileSelected, which runs when the provider
                // raises TileSelected.
                _longOperationService.StartLongOperation(LongOperationType.TileOperation);
                _tileOperationProvider.SelectTile(_tileView.Data.Info.Id);
            }
        }

        private void OnTriggerEnter2D(Collider2D tile)
        {
            OnTileSet(tile);
        }

        private void OnTileSet(Component tile)
        {
            // Assumes the entering collider has a TileResourceView; without one, _tileView becomes
            // null and the next line throws.
            _tileView = tile.GetComponent<TileResourceView>();
            UpdateButtons(_tileView.Data);

            // Reaching the anchor counts as seeing the tile, so it is removed from the watcher's
            // unlocked list.
            UpdateNewBadge(_tileView.Data);
        }
        
        private void UpdateNewBadge(ResourceBase tileResourceDto)
        {
            var resourceId = tileResourceDto.Info.Id;
            _newContentWatcher.RemoveUnlockedTile(resourceId, true);
        }

        /// <summary>
        /// Buy shows only when the tile is not owned, not locked and not active. Select shows only
        /// when it is owned, not active and not locked. An active or locked tile shows neither: for
        /// example, own=true and active=true gives false for both.
        /// </summary>
        private void UpdateButtons(ResourceBase tileResourceDto)
        {
            var resourceId  = tileResourceDto.Info.Id;
            var own         = _ownershipService.IsOwn(resourceId);
            var active      = _activityService.IsResourceActive(resourceId);
            var locked      = _availabilityService.IsLocked(resourceId);

            var showBuyButton   = !own && !locked && !active;
            var showSelectButton = own && !active && !locked;
            _selectButton.gameObject.SetActive(showSelectButton);
            _buyButton.gameObject.SetActive(showBuyButton);

            if (showBuyButton)
            {
                // The price is written only while the buy button is visible.
                _buyButton.Price = tileResourceDto.Info.Price;
            }
        }
    }
}
