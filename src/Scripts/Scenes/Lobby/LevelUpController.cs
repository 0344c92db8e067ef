/*
 * Asks for pending level-up info each time the lobby becomes active. When the info arrives, it
 * queues a level-up popup for every entry, followed by a new-content popup for each tile resource
 * unlocked at that entry's new level. Entries are handled in the reverse of their received order,
 * each followed by its own tiles.
 */
using System.Linq;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Domain;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.Lobby
{
    public class LevelUpController : MonoBehaviour
    {
        private ILevelInfoDataProvider _levelInfoDataProvider;
        private IGameController _gameController;
        private IResourceAvailabilityService _resourceAvailabilityService;
        private PopupQueueController _popupQueueController;
        
        [Inject]
        public void Init(
            ILevelInfoDataProvider levelInfoDataProvider, 
            IGameController gameController,
            IResourceAvailabilityService resourceAvailabilityService,
            PopupQueueController popupQueueController
            )
        {
            _gameController = gameController;
            _gameController.LobbyActivated += OnLobbyActivated;
            _levelInfoDataProvider = levelInfoDataProvider;
            _levelInfoDataProvider.LevelUpInfoReceived += OnLevelUpInfoReceived;
            _resourceAvailabilityService = resourceAvailabilityService;
            _popupQueueController = popupQueueController;
        }
        
        private void OnLobbyActivated(object sender, System.EventArgs e)
        {
            // Requesting on every activation lets level-ups earned elsewhere, such as in a game,
            // be picked up on return to the lobby.
            _levelInfoDataProvider.GetLevelUpInfo();
        }

        private void OnDestroy()
        {
            // The checks allow teardown when Init never ran, and nulling the fields makes a
            // repeated call do nothing.
            if (_levelInfoDataProvider != null)
            {
                _levelInfoDataProvider.LevelUpInfoReceived -= OnLevelUpInfoReceived;
                _levelInfoDataProvider = null;
            }
            if (_gameController != null)
            {
                _gameController.LobbyActivated -= OnLobbyActivated;
                _gameController = null;
            }
        }
        
        private void OnLevelUpInfoReceived(object sender, LevelUpInfoReceivedArgs e)
        {
            // For a received order [A, B], the queue becomes B, B's tiles, A, A's tiles.
            foreach (var data in e.LevelUpDtos.AsEnumerable().Reverse().ToArray())
            {
                _popupQueueController.EnqueueLevelUp(data);
                
                // unlocked tiles
                foreach (var tile in _resourceAvailabilityService.GetUnlockedResourcesForLevel(data.NewLevel).OfType<TileResourceDto>())
                {
                    // OfType keeps only tile resources, so other resource types unlocked at that
                    // level get no popup here.
                    _popupQueueController.EnqueueNewContent(tile);
                }
            }
        }
    }
}
