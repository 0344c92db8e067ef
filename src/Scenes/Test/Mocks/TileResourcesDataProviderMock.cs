/*
 * Answers both tile queries synchronously from TestUtils.AllTiles, raising the matching event
 * before the getter returns. GetTileResources passes the whole list through.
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
    public class TileResourcesDataProviderMock : ITileResourcesDataProvider, IApiDataProvider
    {
        public void GetTileResources()
        {
            OnTileResourcesReceived(new TileResourcesReceivedArgs(TestUtils.AllTiles));
        }

        public void GetPlayerTileResources()
        {
            // AllTiles must hold at least three entries. The player owns the first three ids, and
            // the first one is marked active.
            var result = new PlayerTilesDto()
            {
                OwnedTiles = new[] { TestUtils.AllTiles[0].Info.Id,  TestUtils.AllTiles[1].Info.Id, TestUtils.AllTiles[2].Info.Id },
                Active = TestUtils.AllTiles[0].Info.Id

            };
            OnPlayerTileResourcesReceived(new PlayerTilesReceivedArgs(result));
        }

        public event EventHandler<TileResourcesReceivedArgs> TileResourcesReceived;
        public event EventHandler<PlayerTilesReceivedArgs> PlayerTileResourcesReceived;

        protected virtual void OnTileResourcesReceived(TileResourcesReceivedArgs e)
        {
            TileResourcesReceived?.Invoke(this, e);
        }

        protected virtual void OnPlayerTileResourcesReceived(PlayerTilesReceivedArgs e)
        {
            PlayerTileResourcesReceived?.Invoke(this, e);
        }
    }
}
