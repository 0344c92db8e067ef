/*
 * Carries the arena and tile collections of a ContentStatusUpdated event; either may be null,
 * which NewContentWatcher passes when a change concerns only one kind or nothing new of that kind
 * was unlocked.
 */
namespace Assets.Scripts.Scenes
{
    using System;
    using System.Collections.Generic;
    using Assets.Scripts.Domain;
    using Assets.Scripts.Domain.Dto.Resources;

    public class ResourcesUnlockStatusUpdatedArgs : EventArgs
    {
        public IEnumerable<ArenaResourceDto> UnlockedArenas { get; private set; }
        public IEnumerable<TileResourceDto> UnlockedTiles { get; private set; }

        public ResourcesUnlockStatusUpdatedArgs(IEnumerable<ArenaResourceDto> unlockedArenas, IEnumerable<TileResourceDto> unlockedTiles)
        {
            this.UnlockedArenas = unlockedArenas;
            this.UnlockedTiles = unlockedTiles;
        }
    }
}
