/*
 * Drives the carousel's play button. It keeps the list of non-private arenas from each
 * all-resources event and hides the button on pages whose arena is locked. On click it selects the
 * arena for the current page. Page numbers index _arenas, so the list must follow the same filter
 * and order as ArenasCreator's children. Init attaches the event, button and page listeners, and
 * OnDestroy removes them.
 */
using System;
using Assets.Scripts.Domain.Dto;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Network;
using Assets.Scripts.Scenes.Domain;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Network.DataProviders;

namespace Assets.Scripts.Scenes.Lobby
{
    public class CarouselPlayButton : MonoBehaviour
    {
        [SerializeField] HorizontalScrollSnap _scrollSnap;
        [SerializeField] Button _button = null;
        IGameController _gameController;
        IResourceAvailabilityService _availabilityService;
        IResourceService _resourceService;
        List<ArenaResourceDto> _arenas;

        [Zenject.Inject]
        void Init(IGameController gameController, IResourceAvailabilityService availabilityService, IResourceService resourceService)
        {
            _resourceService = resourceService;
            _availabilityService = availabilityService;
            _gameController = gameController;
            _resourceService.AllResourcesReceived += OnArenaReceived;
            _button.onClick.AddListener(OnClick);
            _scrollSnap.OnSelectionPageChangedEvent.AddListener(SelectionPageChangedHandler);
        }

        void OnDestroy()
        {
            _resourceService.AllResourcesReceived -= OnArenaReceived;
            _button.onClick.RemoveListener(OnClick);
            _scrollSnap.OnSelectionPageChangedEvent.RemoveListener(SelectionPageChangedHandler);
        }

        void SelectionPageChangedHandler(int currentPage)
        {
            // Page numbers index the carousel's arenas, private ones left out as ArenasCreator
            // leaves them. Unlike OnClick, this has no null or range check.
            var arena = _arenas[currentPage];
            _button.gameObject.SetActive(!_availabilityService.IsLocked(arena.Info.Id));
        }

        void OnArenaReceived(object sender, AllResourcesReceivedArgs e)
        {
            // Stays subscribed, unlike ArenasCreator, so each later resource event replaces the
            // list.
            _arenas = e.GameResources.OfType<ArenaResourceDto>().Where(a => !a.PrivateArena).ToList();
        }

        void OnClick()
        {
            var index = _scrollSnap.CurrentPage;

            // Does nothing before resources arrive or when the page is outside the list.
            if (_arenas == null || index < 0 || index >= _arenas.Count)
                return;

            var arena = _arenas[index];

            // Checks the lock again because the button may still be visible before any page-change
            // event has run.
            if (_availabilityService.IsLocked(arena.Info.Id))
                return;

            _gameController.SelectArenaToPlay(arena.Info.Id);
        }
    }
}
