/*
 * Event data listing the resources newly unlocked by a level-up, keyed by resource id. It is
 * raised only when the dictionary is not empty.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Domain.Dto.Resources;

namespace Assets.Scripts.Network
{
    public class PlayerResourcesUnlockedArgs : EventArgs
    {
        public Dictionary<string, ResourceBase> UnlockedResources { get; private set; }

        public PlayerResourcesUnlockedArgs(Dictionary<string, ResourceBase> unlockedResources)
        {
            UnlockedResources = unlockedResources;
        }
    }
}
