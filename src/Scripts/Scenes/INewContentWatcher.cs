/*
 * Tracks newly unlocked arenas and tiles: checks whether an id is new, removes one now or delayed,
 * and refreshes status with an update event.
 */
using System;

namespace Assets.Scripts.Scenes
{
    public interface INewContentWatcher
    {
        event EventHandler<ResourcesUnlockStatusUpdatedArgs> ContentStatusUpdated;

        void RemoveUnlockedArena(string arenaId, bool delayed);

        void RemoveUnlockedTile(string tileId, bool delayed);

        bool IsNewUnlockedArena(string arenaId);

        bool IsNewUnlockedTile(string tileId);

        void UpdateContentStatus();
    }
}
