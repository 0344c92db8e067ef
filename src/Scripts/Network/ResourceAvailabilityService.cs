/*
 * Decides which resources the player's level has unlocked. It keeps a copy of every game resource
 * from the latest full load. It compares each resource's required level with the current level
 * from the level-up service. On a level-up, it raises PlayerResourcesUnlocked with the resources
 * whose level falls in the newly gained range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Errors.Exceptions;
using Assets.Scripts.Network.DataProviders;
using UnityEngine;

namespace Assets.Scripts.Network
{
    public class ResourceAvailabilityService : IResourceAvailabilityService
    {
        public event EventHandler<PlayerResourcesUnlockedArgs> PlayerResourcesUnlocked;
        /// <summary>
        /// Replaced as a whole on each resource load. It is empty until the first load, so IsLocked
        /// throws before then.
        /// </summary>
        private readonly List<ResourceBase> _allResources = new List<ResourceBase>();
        private IResourceService _resourceService;
        private ILevelUpService _levelUpService;

        public ResourceAvailabilityService(IResourceService resourceService, ILevelUpService levelUpService)
        {
            _levelUpService = levelUpService;
            _levelUpService.NewLevelReached += OnNewLevelReached;
            _resourceService = resourceService;
            _resourceService.AllResourcesReceived += OnResourcesReady;
        }

        private void OnNewLevelReached(object sender, NewLevelReachedArgs e)
        {
            if (_allResources == null)
            {
                return;
            }

            // The lower bound is exclusive and the upper bound inclusive, so going from level 3 to
            // 5 unlocks resources of levels 4 and 5 but not 3. Resource ids must be unique,
            // because ToDictionary throws on duplicates.
            var unlockedResources = _allResources.
                    Where(r => r.Info.Level > e.OldLevel && r.Info.Level <= e.NewLevel).
                    ToDictionary(r => r.Info.Id)
                ;
            if (unlockedResources.Count > 0)
            {
                OnPlayerResourcesUnlocked(new PlayerResourcesUnlockedArgs(unlockedResources));
            }
        }

        private void OnResourcesReady(object sender, AllResourcesReceivedArgs e)
        {
            _allResources.Clear();
            _allResources.AddRange(e.GameResources);
        }

        public bool IsLocked(string id)
        {
            // An unknown id is logged and then raises ClientException instead of returning a
            // default.
            var resource = _allResources.FirstOrDefault(r => string.Equals(r.Info.Id, id));
            if (resource == null)
            {
                Debug.LogErrorFormat("ResourceAvailabilityService: unknown resource requested, id = '{0}'", id);
                throw new ClientException("ResourceAvailabilityService", "unknown resource requested");
            }
            // A resource is locked while its required level is above the current one, so a level 5
            // resource is open at level 5.
            return resource.Info.Level > _levelUpService.CurrentLevel;
        }

        public IEnumerable<ResourceBase> GetUnlockedResourcesForLevel(int level)
        {
            // This is a lazy query: it reads _allResources when the result is enumerated, not when
            // the method is called.
            return _allResources.Where(r => r.Info.Level == level);
        }

        protected virtual void OnPlayerResourcesUnlocked(PlayerResourcesUnlockedArgs e)
        {
            var handler = PlayerResourcesUnlocked;
            if (handler != null) handler(this, e);
        }

        public void Dispose()
        {
            if (_resourceService != null)
            {
                _resourceService.AllResourcesReceived -= OnResourcesReady;
                _resourceService = null;
            }
            if (_levelUpService != null)
            {
                _levelUpService.NewLevelReached -= OnNewLevelReached;
                _levelUpService = null;
            }
        }
    }
}
