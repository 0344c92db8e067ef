/*
 * Builds the lobby arena carousel once all game resources arrive. The handler unsubscribes itself,
 * so it runs once, and keeps only the arena resources that are not private. A coroutine creates
 * one view per arena through the factory, fills it and appends it to the scroll snap. Child order
 * follows the resource order, which CarouselPlayButton also uses to map pages to arenas.
 */
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Domain.Dto.Resources;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI.Extensions;

namespace Assets.Scripts.Scenes.Lobby
{
    public class ArenasCreator : MonoBehaviour
    {
        [SerializeField] HorizontalScrollSnap _arenasScrollSnap = null;
        [SerializeField] Transform _arenaColorScaleAnchor = null;
        GameView.ArenaViewFactory _arenaViewFactory;
        IResourceService _resourceService;

        [Zenject.Inject]
        void Init(GameView.ArenaViewFactory arenaViewFactory, IResourceService resourceService)
        {
            _resourceService = resourceService;
            _arenaViewFactory = arenaViewFactory;
            _resourceService.AllResourcesReceived += OnDataLoaded;
        }

        void OnDestroy()
        {
            _resourceService.AllResourcesReceived -= OnDataLoaded;
        }

        void OnDataLoaded(object sender, AllResourcesReceivedArgs e)
        {
            _resourceService.AllResourcesReceived -= OnDataLoaded;

            // Where plus Cast keeps only ArenaResourceDto items. The LINQ query is lazy, so
            // filtering happens as the coroutine iterates.
            var arenas = e.GameResources.Where(r => r is ArenaResourceDto)
                .Cast<ArenaResourceDto>();

            StartCoroutine(LoadArenas(arenas.Where(a => !a.PrivateArena)));
        }

        IEnumerator LoadArenas(IEnumerable<ArenaResourceDto> arenas)
        {
            foreach (var arena in arenas)
            {
                var view = _arenaViewFactory.Create();
                // The view's own ArenaTransform and the shared color-scale anchor are passed in
                // with the data.
                view.SetData(arena, _arenaColorScaleAnchor, view.ArenaTransform);
                _arenasScrollSnap.AddChild(view.gameObject);

                // Waits one frame after each arena, spreading view creation over frames.
                yield return null;
            }
        }
    }
}
