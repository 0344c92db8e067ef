/*
 * Splits resources into two lists, not yet owned and owned, both copied from each full resource
 * load. A shop purchase moves the matching resource from the first list to the second and raises
 * ResourceBought. IsOwn and GetResource look resources up by id. Both lists are null until the
 * first load, so any call made before it throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Network.DataProviders;
using JetBrains.Annotations;

namespace Assets.Scripts.Network
{
    [UsedImplicitly]
    public class ResourceOwnershipService : IResourceOwnershipService
    {
        public event EventHandler<ResourceBoughtArgs> ResourceBought;
        private IResourceService _resourceService;
        private List<ResourceBase> _gameResources;
        private List<ResourceBase> _playerResource;
        private ITileOperationProvider _tileProvider;
        public ResourceOwnershipService(IResourceService resourceService, ITileOperationProvider tileProvider)
        {
            _tileProvider = tileProvider;
            _resourceService = resourceService;
            _resourceService.AllResourcesReceived += OnResourceReceived;
            _tileProvider.ShopItemBought += OnShopItemBought;
        }

        private void OnShopItemBought(object sender, ShopItemBoughtArgs e)
        {
            // Only the unowned list is searched by id. A repeat purchase of an owned resource
            // finds nothing and raises no event.
            var resource = _gameResources.FirstOrDefault(r => string.Equals(r.Info.Id, e.Resource.Info.Id));
            if (resource == null)
            {
                return;
            }
            _gameResources.Remove(resource);
            _playerResource.Add(resource);
            OnResourceBought(new ResourceBoughtArgs(resource));
        }

        private void OnResourceReceived(object sender, AllResourcesReceivedArgs e)
        {
            // ToList builds new lists, so moving items between them does not change the
            // collections in the event args.
            _gameResources = e.GameResources.ToList();
            _playerResource = e.PlayerResources.ToList();
        }

        public bool IsOwn(string resourceId)
        {
            return _playerResource.Any(r => string.Equals(r.Info.Id, resourceId));
        }

        public ResourceBase GetResource(string id)
        {
            // Unowned resources are searched first, then owned ones. An id found in neither list
            // throws.
            var resource = _gameResources.FirstOrDefault(r => string.Equals(r.Info.Id, id))
                           ?? _playerResource.FirstOrDefault(rr => string.Equals(rr.Info.Id, id));
            if (resource == null)
            {
                throw new Exception(string.Format("requested resource ('{0}') not found in all resources", id));
            }
            return resource;
        }

        protected virtual void OnResourceBought(ResourceBoughtArgs e)
        {
            var handler = ResourceBought;
            if (handler != null) handler(this, e);
        }

        public void Dispose()
        {
            if (_tileProvider != null)
            {
                // Fields are set to null after unsubscribing, so a second Dispose does nothing.
                _tileProvider.ShopItemBought -= OnShopItemBought;
                _tileProvider = null;
            }
            if (_resourceService != null)
            {
                _resourceService.AllResourcesReceived -= OnResourceReceived;
                _resourceService = null;
            }
        }
    }
}
