/*
 * Tracks which resource is active and raises ResourceActivaed when it changes. Two sources set it:
 * the active tile from a full resource load, or the resource behind a newly selected tile, looked
 * up through the ownership service. The new resource is stored before listeners are told, so
 * IsResourceActive already answers for it inside their handlers.
 */
using System;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes;
using JetBrains.Annotations;

namespace Assets.Scripts.Network
{
    [UsedImplicitly]
    public class ResourceActivityService : IResourceActivityService
    {
        public event EventHandler<ResourceActivatedArgs> ResourceActivaed;
        private IResourceService _resourceService;
        private ISelectedTileStorage _tileStorage;
        private IResourceOwnershipService _ownershipService;
        private ResourceBase _active;

        public ResourceActivityService(IResourceService resourceService, ISelectedTileStorage tileStorage, IResourceOwnershipService ownershipService)
        {
            _ownershipService = ownershipService;
            _tileStorage = tileStorage;
            _tileStorage.SelectedTileChanged += OnTileSelected;
            _resourceService = resourceService;
            _resourceService.AllResourcesReceived += OnAllResourcesReceived;
        }

        private void OnTileSelected(object sender, EventArgs eventArgs)
        {
            // GetResource throws when the selected tile's id is not among the known resources, so
            // a selection must come after the resource load.
            OnResourceActivaed(new ResourceActivatedArgs(_ownershipService.GetResource(_tileStorage.SelectedTile.Info.Id)));
        }

        private void OnAllResourcesReceived(object sender, AllResourcesReceivedArgs e)
        {
            OnResourceActivaed(new ResourceActivatedArgs(e.ActiveTile));
        }

        public bool IsResourceActive(string id)
        {
            // Returns false before any activation, and also when the active resource is null.
            return _active != null && string.Equals(_active.Info.Id, id);
        }

        protected virtual void OnResourceActivaed(ResourceActivatedArgs e)
        {
            _active = e.Resource;
            var handler = ResourceActivaed;
            if (handler != null) handler(this, e);
        }

        public void Dispose()
        {
            // Fields are set to null after unsubscribing, so a second Dispose does nothing.
            if (_tileStorage != null)
            {
                _tileStorage.SelectedTileChanged -= OnTileSelected;
                _tileStorage = null;
            }
            if (_resourceService != null)
            {
                _resourceService.AllResourcesReceived -= OnAllResourcesReceived;
                _resourceService = null;
            }
        }
    }
}
