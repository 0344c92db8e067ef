/*
 * Gathers arenas, all tiles, the player's tile ownership and shop items from three providers into
 * one snapshot. LoadAllResources clears the stored pieces and asks each provider for its data.
 * Every provider event stores its piece and calls AllDataIsReady, which does nothing until all
 * four pieces are present. It then derives the player's tiles and active tile and raises
 * AllResourcesReceived, whatever order the pieces arrived in. GetResourceById searches whichever
 * pieces are loaded so far, and Dispose detaches the four provider handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Network.DataProviders;

namespace Assets.Scripts.Network
{
    public class ResourceService : IResourceService, IDisposable
    {
        private readonly IArenaResourceDataProvider _arenaProvider;
        private readonly ITileResourcesDataProvider _tileProvider;
        private readonly IShopDataProvider _shopDataProvider;

        private ArenaResourceDto[] _allArenas;
        private TileResourceDto[] _allTiles;
        private PlayerTilesDto _playerTilesData;
        private TileResourceDto[] _playerTiles;
        private TileResourceDto _activeTile;
        private ConsumableResource[] _shopItems;

        public event EventHandler<AllResourcesReceivedArgs> AllResourcesReceived;
        
        /// <summary>
        /// These return null until the matching data arrives and again after a reset; PlayerTiles
        /// stays null until all four pieces are in.
        /// </summary>
        public IEnumerable<ArenaResourceDto> AllArenas { get { return _allArenas; } }
        public IEnumerable<TileResourceDto> AllTiles { get { return _allTiles; } }
        public IEnumerable<TileResourceDto> PlayerTiles { get { return _playerTiles; } }


        public ResourceService(IArenaResourceDataProvider arenaProvider, ITileResourcesDataProvider tileProvider, IShopDataProvider shopDataProvider)
        {
            _shopDataProvider = shopDataProvider;
            _arenaProvider = arenaProvider;
            _tileProvider = tileProvider;

            // Subscriptions exist before any load, so answers a provider raises synchronously from
            // its cache during LoadAllResources are still caught.
            _shopDataProvider.ShopItemsReceived += OnShopDataReceived;
            _arenaProvider.ArenaResourceReceived += OnAllArenasReceived;
            _tileProvider.PlayerTileResourcesReceived += OnPlayerTilesReceived;
            _tileProvider.TileResourcesReceived += OnAllTilesReceived;
        }

        /// <summary>
        /// Searches tiles, then arenas, then shop items, and returns the first exact,
        /// case-sensitive id match; returns null if no loaded set contains the id or nothing is
        /// loaded yet.
        /// </summary>
        public ResourceBase GetResourceById(string id)
        {
            ResourceBase resource = null;

            if (_allTiles != null)
            {
                resource = _allTiles.FirstOrDefault(t => string.Equals(t.Info.Id, id));
                if (resource != null)
                {
                    return resource;
                }
            }

            if (_allArenas != null)
            {
                resource = _allArenas.FirstOrDefault(a => string.Equals(a.Info.Id, id));
                if (resource != null)
                {
                    return resource;
                }
            }

            if (_shopItems != null)
            {
                resource = _shopItems.FirstOrDefault(r => string.Equals(r.Info.Id, id));
                if (resource != null)
                {
                    return resource;
                }
            }

            return null;
        }

        private void OnShopDataReceived(object sender, ShopItemsReceivedArgs e)
        {
            _shopItems = e.Items;
            AllDataIsReady();
        }
        
        private void Unsubscribe()
        {
            if (_arenaProvider != null)
            {
                _arenaProvider.ArenaResourceReceived -= OnAllArenasReceived;
            }

            if (_tileProvider != null)
            {
                _tileProvider.PlayerTileResourcesReceived -= OnPlayerTilesReceived;
                _tileProvider.TileResourcesReceived -= OnAllTilesReceived;
            }

            if (_shopDataProvider != null)
            {
                _shopDataProvider.ShopItemsReceived -= OnShopDataReceived;
            }
        }
        
        private void AllDataIsReady()
        {
            // Every handler calls this, so it runs up to four times per load and passes only once
            // the set is complete; after that, any further provider event raises
            // AllResourcesReceived again with the updated piece.
            if (_allArenas == null || _allTiles == null || _playerTilesData == null || _shopItems == null)
            {
                return;
            }

            // Owned ids match case-insensitively, and owned ids absent from the full tile list are
            // dropped; for example, owned ["t1","T3"] against tiles T1 and T2 yields just T1.
            _playerTiles = _allTiles.Where(tr => _playerTilesData.OwnedTiles.Any(ot => string.Equals(tr.Info.Id, ot, StringComparison.OrdinalIgnoreCase))).ToArray();
            // Stays null when the active id is not among the owned tiles found above.
            _activeTile = _playerTiles.FirstOrDefault(t => string.Equals(t.Info.Id, _playerTilesData.Active, StringComparison.OrdinalIgnoreCase));

            // The combined list is ordered arenas, then tiles, then shop items.
            var gameResources = new List<ResourceBase>();
            gameResources.AddRange(_allArenas);
            gameResources.AddRange(_allTiles);
            gameResources.AddRange(_shopItems);

            var playerResources = new List<ResourceBase>();
            // Player resources are built from owned tiles only.
            playerResources.AddRange(_playerTiles);

            OnAllResourcesReceived(new AllResourcesReceivedArgs(playerResources.ToArray(), gameResources.ToArray(), _shopItems, _activeTile));
        }

        private void OnAllTilesReceived(object sender, TileResourcesReceivedArgs e)
        {
            _allTiles = e.TileResources;
            AllDataIsReady();
        }

        private void OnPlayerTilesReceived(object sender, PlayerTilesReceivedArgs e)
        {
            _playerTilesData = e.PlayerTiles;
            AllDataIsReady();
        }

        private void OnAllArenasReceived(object sender, ArenaResourcesReceivedArgs e)
        {
            _allArenas = e.Arenas;
            AllDataIsReady();
        }

        public void LoadAllResources()
        {
            // Clearing first makes AllDataIsReady wait for a complete new set instead of mixing
            // old and new pieces. It must come before the requests because cached answers can
            // arrive synchronously inside them.
            ResetAll();
            _tileProvider.GetTileResources();
            _tileProvider.GetPlayerTileResources();
            _shopDataProvider.GetShopItems();
            _arenaProvider.GetArenaResources();
        }

        private void ResetAll()
        {
            _allArenas = null;
            _allTiles = null;
            _playerTilesData = null;
            _playerTiles = null;
            _activeTile = null;
            _shopItems = null;
        }

        public void Dispose()
        {
            Unsubscribe();
        }

        protected virtual void OnAllResourcesReceived(AllResourcesReceivedArgs e)
        {
            var handler = AllResourcesReceived;
            if (handler != null) handler(this, e);
        }
    }
}
