/*
 * Test double for shop and tile operations that finishes each request synchronously. Every event
 * is raised before Buy or SelectTile returns, in a fixed order. No step can fail, so every
 * purchase reports ShopOperationResult.Bought. Each event gets its own args object, even when two
 * events describe the same resource or tile id.
 */
using System;
using Assets.Scenes.Test;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Test;
using UnityEngine;

namespace Assets.Scenes.Test.Mocks
{
    public class TileOperationProviderMock : ITileOperationProvider, IShopOperationService
    {
        public event EventHandler<ShopItemBoughtArgs> ShopItemBought;
        public event EventHandler<ShopItemBoughtArgs> StartingBuyOperation;
        public event EventHandler<ShopOperationFinishedArgs> ShopOperationFinished;
        public event EventHandler<TileSelectedArgs> TileSelectingStarted;
        public event EventHandler<TileSelectedArgs> TileSelected;

        public void Buy(ResourceBase resource)
        {
            // Order matters to listeners: the start notice comes first, then the finished result,
            // then the bought notice.
            OnStartingBuyOperation(new ShopItemBoughtArgs(resource));
            OnOperationFinished(new ShopOperationFinishedArgs(resource, ShopOperationResult.Bought));
            OnShopItemBought(new ShopItemBoughtArgs(resource));
        }

        public void SelectTile(string tileId)
        {
            // The start and selected events each get a separate TileSelectedArgs carrying the same
            // tileId.
            OnTileSelectingStarted(new TileSelectedArgs(tileId));
            OnTileSelected(new TileSelectedArgs(tileId));
        }

        protected virtual void OnShopItemBought(ShopItemBoughtArgs e)
        {
            ShopItemBought?.Invoke(this, e);
        }

        protected virtual void OnStartingBuyOperation(ShopItemBoughtArgs e)
        {
            StartingBuyOperation?.Invoke(this, e);
        }

        protected virtual void OnTileSelectingStarted(TileSelectedArgs e)
        {
            TileSelectingStarted?.Invoke(this, e);
        }

        protected virtual void OnTileSelected(TileSelectedArgs e)
        {
            TileSelected?.Invoke(this, e);
        }

        protected virtual void OnOperationFinished(ShopOperationFinishedArgs e)
        {
            ShopOperationFinished?.Invoke(this, e);
        }
    }
}
