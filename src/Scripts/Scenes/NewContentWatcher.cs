/*
 * Tracks which arenas and tiles are unlocked but not yet seen, and persists both id lists as JSON
 * arrays in PlayerPrefs. When all resources arrive, the lists are reloaded from storage and the
 * full set is broadcast. Unlock events append unseen ids and broadcast only the additions. The
 * Remove methods drop an id once it has been seen and broadcast what remains. Ids are turned back
 * into resource objects through the resource service, and listeners receive them through
 * ContentStatusUpdated.
 */
namespace Assets.Scripts.Scenes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Assets.Scripts.Domain.Dto.Resources;
    using Assets.Scripts.Network;
    using Assets.Scripts.Network.DataProviders;
    using Newtonsoft.Json;
    using UnityEngine;

    public class NewContentWatcher : INewContentWatcher, IDisposable
    {
        private IResourceAvailabilityService _resourceAvailabilityService;

        private IResourceService _resourceService;

        /// <summary>
        /// PlayerPrefs keys holding JSON arrays of ids; a missing key reads as an empty array.
        /// </summary>
        private static readonly string UnlockedTilesPrefsKey = "UnlockedTiles";

        private static readonly string UnlockedArenasPrefsKey = "UnlockedArenas";

        private List<string> _unlockedArenas = new List<string>();

        private List<string> _unlockedTiles = new List<string>();

        public event EventHandler<ResourcesUnlockStatusUpdatedArgs> ContentStatusUpdated;

        public NewContentWatcher(IResourceAvailabilityService service, IResourceService resourceService)
        {
            this._resourceService = resourceService;
            this._resourceService.AllResourcesReceived += this.OnResourcesReceived;

            this._resourceAvailabilityService = service;
            this._resourceAvailabilityService.PlayerResourcesUnlocked += this.OnResourceUnlocked;
        }

        /// <summary>
        /// Replaces the in-memory lists with the stored ones, then reports the whole stored set to
        /// listeners.
        /// </summary>
        private void OnResourcesReceived(object sender, AllResourcesReceivedArgs e)
        {
            var arenasString = PlayerPrefs.GetString(UnlockedArenasPrefsKey, "[]");
            this._unlockedArenas = JsonConvert.DeserializeObject<List<string>>(arenasString);

            var tilesString = PlayerPrefs.GetString(UnlockedTilesPrefsKey, "[]");
            this._unlockedTiles = JsonConvert.DeserializeObject<List<string>>(tilesString);

            this.UpdateContentStatus();
        }

        private void OnResourceUnlocked(object sender, PlayerResourcesUnlockedArgs e)
        {
            if (e.UnlockedResources == null)
            {
                return;
            }

            var arenas = new List<ArenaResourceDto>();
            // OfType picks only arena entries from the mixed dictionary values; ids already listed
            // are skipped, so a repeated unlock event adds and reports nothing twice.
            foreach (var arena in e.UnlockedResources.Values.OfType<ArenaResourceDto>())
            {
                if (this._unlockedArenas.Contains(arena.Info.Id))
                {
                    continue;
                }

                this._unlockedArenas.Add(arena.Info.Id);
                arenas.Add(arena);
            }

            // The list is saved even when nothing was added.
            PlayerPrefs.SetString(UnlockedArenasPrefsKey, JsonConvert.SerializeObject(this._unlockedArenas));

            var tiles = new List<TileResourceDto>();
            foreach (var tile in e.UnlockedResources.Values.OfType<TileResourceDto>())
            {
                if (this._unlockedTiles.Contains(tile.Info.Id))
                {
                    continue;
                }

                this._unlockedTiles.Add(tile.Info.Id);
                tiles.Add(tile);
            }

            PlayerPrefs.SetString(UnlockedTilesPrefsKey, JsonConvert.SerializeObject(this._unlockedTiles));

            // Example: stored arenas are ["a1"] and the event carries arenas a1 and a2 and no
            // tiles. a2 is appended and saved as ["a1","a2"], and the event reports arenas [a2]
            // with tiles null, since an empty result of either kind is passed as null.
            var args = new ResourcesUnlockStatusUpdatedArgs(arenas.Count > 0 ? arenas : null, tiles.Count > 0 ? tiles : null);
            this.OnContentStatusUpdated(args);
        }

        /// <summary>
        /// Marks an arena as seen by removing its id and saving the list; an unknown id returns
        /// without saving or notifying. With delayed true only storage changes, and listeners learn
        /// of it only through a later broadcast such as UpdateContentStatus.
        /// </summary>
        public void RemoveUnlockedArena(string arenaId, bool delayed)
        {
            if (!this._unlockedArenas.Contains(arenaId))
            {
                return;
            }

            this._unlockedArenas.Remove(arenaId);
            PlayerPrefs.SetString(UnlockedArenasPrefsKey, JsonConvert.SerializeObject(this._unlockedArenas));

            if (delayed)
            {
                return;
            }

            // Reports the remaining arenas with tiles null. The query is deferred, so ids are
            // resolved when a handler enumerates it, against the list as it is then, and OfType
            // drops ids that do not resolve to an arena.
            var args = new ResourcesUnlockStatusUpdatedArgs(this._unlockedArenas.Select(id =>
                this._resourceService.GetResourceById(id)).OfType<ArenaResourceDto>(), null);
            this.OnContentStatusUpdated(args);
        }

        /// <summary>
        /// Same steps as RemoveUnlockedArena, for tiles; the event carries the remaining tiles with
        /// arenas null.
        /// </summary>
        public void RemoveUnlockedTile(string tileId, bool delayed)
        {
            if (!this._unlockedTiles.Contains(tileId))
            {
                return;
            }

            this._unlockedTiles.Remove(tileId);
            PlayerPrefs.SetString(UnlockedTilesPrefsKey, JsonConvert.SerializeObject(this._unlockedTiles));

            if (delayed)
            {
                return;
            }

            var args = new ResourcesUnlockStatusUpdatedArgs(null, this._unlockedTiles.Select(id =>
                this._resourceService.GetResourceById(id)).OfType<TileResourceDto>());
            this.OnContentStatusUpdated(args);
        }

        /// <summary>
        /// True while the id is in the unlocked list, that is, unlocked and not yet removed.
        /// </summary>
        public bool IsNewUnlockedArena(string arenaId)
        {
            return this._unlockedArenas.Contains(arenaId);
        }

        public bool IsNewUnlockedTile(string tileId)
        {
            return this._unlockedTiles.Contains(tileId);
        }

        /// <summary>
        /// Broadcasts both full lists as deferred queries that are resolved when enumerated.
        /// </summary>
        public void UpdateContentStatus()
        {
            var args = new ResourcesUnlockStatusUpdatedArgs(this._unlockedArenas.Select(id =>
                this._resourceService.GetResourceById(id)).OfType<ArenaResourceDto>(),
                this._unlockedTiles.Select(id =>
                    this._resourceService.GetResourceById(id)).OfType<TileResourceDto>());
            this.OnContentStatusUpdated(args);
        }

        protected virtual void OnContentStatusUpdated(ResourcesUnlockStatusUpdatedArgs e)
        {
            EventHandler<ResourcesUnlockStatusUpdatedArgs> handler = this.ContentStatusUpdated;
            handler?.Invoke(this, e);
        }

        /// <summary>
        /// Detaches both handlers and clears the references, so a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (this._resourceService != null)
            {
                this._resourceService.AllResourcesReceived -= this.OnResourcesReceived;
                this._resourceService = null;
            }

            if (this._resourceAvailabilityService != null)
            {
                this._resourceAvailabilityService.PlayerResourcesUnlocked -= this.OnResourceUnlocked;
                this._resourceAvailabilityService = null;
            }
        }
    }
}
