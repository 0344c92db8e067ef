/*
 * Fakes new-content tracking in a scene from a fixed table of three tiles. Start marks every tile
 * as newly unlocked and publishes that status. An on-screen button restores the full list and
 * publishes it again. RemoveUnlockedTile drops one id and publishes unless the caller asks for a
 * delayed update. Each published sequence maps the unlocked ids through the table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Scenes;
using UnityEngine;

namespace Assets.Scenes.Test.Mocks
{
    public class NewContentWatcherMock : MonoBehaviour, INewContentWatcher
    {
        public event EventHandler<ResourcesUnlockStatusUpdatedArgs> ContentStatusUpdated;
        /// <summary>
        /// Each key equals its entry's Info.Id; only these three ids can be resolved by the
        /// tiles[id] lookups below.
        /// </summary>
        private static readonly Dictionary<string, TileResourceDto> tiles = new Dictionary<string, TileResourceDto>()
        {
            {"tile_base_white", new TileResourceDto()
            {
                Category = "base",
                Info = new ResourceInfoDto()
                {
                    Id = "tile_base_white"
                }
            } },
            {"tile_base_blue", new TileResourceDto()
            {
                Category = "base",
                Info = new ResourceInfoDto()
                {
                    Id = "tile_base_blue"
                }
            } },
            {"tile_glass_yellow", new TileResourceDto()
            {
                Category = "glass",
                Info = new ResourceInfoDto()
                {
                    Id = "tile_glass_yellow"
                }
            } }
        };

        private List<string> _unlockedArenas = new List<string>();
        private List<string> _unlockedTiles = new List<string>();

        public void RemoveUnlockedArena(string arenaId, bool delayed)
        {
        }

        public void RemoveUnlockedTile(string tileId, bool delayed)
        {
            // List.Remove drops only the first match and returns false without throwing if the id
            // is absent.
            _unlockedTiles.Remove(tileId);
            // With delayed set, the removal is only recorded; subscribers see it at the next
            // published update, such as UpdateContentStatus.
            if (delayed) return;

            // Select is lazy, so tiles[id] runs when a subscriber enumerates the sequence, not
            // when the event is raised.
            OnContentStatusUpdated(new ResourcesUnlockStatusUpdatedArgs(null,
                _unlockedTiles.Select(id => tiles[id])));
        }

        public bool IsNewUnlockedArena(string arenaId)
        {
            return _unlockedArenas.Contains(arenaId);
        }

        public bool IsNewUnlockedTile(string tileId)
        {
            return _unlockedTiles.Contains(tileId);
        }

        protected virtual void OnContentStatusUpdated(ResourcesUnlockStatusUpdatedArgs e)
        {
            ContentStatusUpdated?.Invoke(this, e);
        }

        void Start()
        {
            // Every table key starts as newly unlocked, e.g. IsNewUnlockedTile("tile_base_blue")
            // is true until that id is removed.
            _unlockedTiles = tiles.Keys.ToList();

            UpdateContentStatus();
        }

        void OnGUI()
        {
            if (GUILayout.Button("Turn ON new TILES content"))
            {
                // Assigning a fresh list brings back any tile removed earlier.
                _unlockedTiles = tiles.Keys.ToList();

                OnContentStatusUpdated(new ResourcesUnlockStatusUpdatedArgs(null,
                    _unlockedTiles.Select(id => tiles[id])));
            }
        }

        public void UpdateContentStatus()
        {
            // Unlike the other two publishers, this passes an empty arena list instead of null.
            OnContentStatusUpdated(new ResourcesUnlockStatusUpdatedArgs(new List<ArenaResourceDto>(),
                _unlockedTiles.Select(id => tiles[id])));
        }
    }
}
