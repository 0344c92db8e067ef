/*
 * Holds the player's currently selected tile and raises SelectedTileChanged when the selection
 * moves to a different tile id. The selection is set from the active tile when all resources
 * arrive. It is also set from tile-selection events, where the id is looked up through the
 * ownership service.
 */
namespace Assets.Scripts.Scenes
{
    using System;
    using Assets.Scripts.Domain.Dto.Resources;
    using Assets.Scripts.Network;
    using Assets.Scripts.Network.DataProviders;

    public class SelectedTileStorage : IDisposable, ISelectedTileStorage
    {
        private ITileOperationProvider _tileOperationProvider;

        private IResourceOwnershipService _ownershipService;

        private TileResourceDto _selectedTile;

        private IResourceService _resourceService;

        public event EventHandler SelectedTileChanged;

        public TileResourceDto SelectedTile
        {
            get { return this._selectedTile; }
            // Tiles are compared by Info.Id, with null treated as an empty id. Example: replacing
            // tile "t1" with another object whose id is also "t1" stores the new object but raises
            // no event, while going from "t1" to null raises one.
            private set
            {
                string oldTileId = string.Empty;
                if (this._selectedTile != null)
                {
                    oldTileId = this._selectedTile.Info.Id;
                }

                this._selectedTile = value;
                string newTileId = this._selectedTile != null ? this._selectedTile.Info.Id : string.Empty;
                if (!string.Equals(oldTileId, newTileId))
                {
                    this.OnSelectedTileChanged();
                }
            }
        }

        public SelectedTileStorage(IResourceService resourceService, ITileOperationProvider tileOperationProvider, IResourceOwnershipService ownershipService)
        {
            this._resourceService = resourceService;
            this._resourceService.AllResourcesReceived += this.OnPlayerResourcesReceived;

            this._ownershipService = ownershipService;

            this._tileOperationProvider = tileOperationProvider;
            this._tileOperationProvider.TileSelected += this.OnTileSelected;
        }

        private void OnTileSelected(object sender, TileSelectedArgs e)
        {
            // A null or empty id is ignored and leaves the current selection in place.
            if (String.IsNullOrEmpty(e.TileId))
            {
                return;
            }

            // If the returned resource is not a TileResourceDto, the as-cast yields null and the
            // selection is cleared.
            this.SelectedTile = this._ownershipService.GetResource(e.TileId) as TileResourceDto;
        }

        private void OnPlayerResourcesReceived(object sender, AllResourcesReceivedArgs e)
        {
            this.SelectedTile = e.ActiveTile;
        }

        /// <summary>
        /// The ownership service is only read, never subscribed, so it is left untouched; the null
        /// checks let repeated calls do nothing.
        /// </summary>
        public void Dispose()
        {
            if (this._resourceService != null)
            {
                this._resourceService.AllResourcesReceived -= this.OnPlayerResourcesReceived;
                this._resourceService = null;
            }

            if (this._tileOperationProvider != null)
            {
                this._tileOperationProvider.TileSelected -= this.OnTileSelected;
                this._tileOperationProvider = null;
            }
        }

        protected virtual void OnSelectedTileChanged()
        {
            EventHandler handler = this.SelectedTileChanged;
            handler?.Invoke(this, EventArgs.Empty);
        }
    }
}
