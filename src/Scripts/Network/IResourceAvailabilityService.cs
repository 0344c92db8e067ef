/*
 * Checks whether a resource id is locked and lists the resources unlocked for a level. Unlocks are
 * reported through an event.
 */
using Assets.Scripts.Domain.Dto.Resources;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Network
{
    public interface IResourceAvailabilityService
    {
        event EventHandler<PlayerResourcesUnlockedArgs> PlayerResourcesUnlocked;

        bool IsLocked(string id);

        IEnumerable<ResourceBase> GetUnlockedResourcesForLevel(int level);
    }
}
