/*
 * Builds the tile views once both the user profile and the full resource list have arrived, in
 * either order. Each arrival stores its data and calls TryCreate. TryCreate starts the building
 * coroutine only when both are present and no views exist yet. The coroutine instantiates one
 * prefab per tile through the DI container, one tile per frame. It hands each view to the filter
 * and finally raises the ready event.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Domain;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI.Extensions;
using Assets.Scripts.UI.Utils;
using Zenject;
using Assets.Scripts.Domain.Dto.Resources;

namespace Assets.Scripts.Scenes.Collections
{
    public class TilesCreator: MonoBehaviour
    {
        [SerializeField]
        GameObject                      _prefab;

        [SerializeField]
        HorizontalScrollSnap            _scrollSnap;

        [SerializeField]
        Transform                       _tileScalerAnchor;

        [SerializeField]
        Transform                       _shadowScalerAnchor;

        [SerializeField]
        TileResourceFilter              _filter;

        [SerializeField]
        Transform                       _contentRoot;

        [SerializeField]
        UnityEvent                      _tilesIsReady;

        /// <summary>
        /// True once at least one view has been added to the list.
        /// </summary>
        private bool                    AlreadyCreated => _availableContent.Count != 0;
        
        private IResourceService        _resourceService;
     
        private readonly List<TileResourceView> _availableContent = new List<TileResourceView>();
        private TileResourceDto[]       _allTiles;
        private IAsyncUserInfoProvider  _userInfoProvider;
        private UserInfo                _profile;
        private DiContainer             _container;

        [Inject]
        private void Init(IResourceService resourceService, IAsyncUserInfoProvider userInfoProvider, DiContainer container)
        {
            _container                                  = container;
            _userInfoProvider                           = userInfoProvider;
            _resourceService                            = resourceService;
            
            _userInfoProvider.Received                  += OnLevelReceived;
            _resourceService.AllResourcesReceived       += OnReceivedTiles;
        }

        void OnDestroy()
        {
            _userInfoProvider.Received                  -= OnLevelReceived;
            _resourceService.AllResourcesReceived       -= OnReceivedTiles;
        }

        private void OnLevelReceived(object sender, UserInfoReceivedArgs e)
        {
            // Every profile delivery replaces the stored profile; the views themselves are built
            // at most once through TryCreate's check.
            _profile = e.UserInfo;
            TryCreate();
        }

        private void TryCreate()
        {
            if (_profile == null || _allTiles == null || AlreadyCreated)
            {
                return;
            }

            StartCoroutine(LoadTiles(_allTiles));
        }

        private void OnReceivedTiles(object sender, AllResourcesReceivedArgs e)
        {
            // Unsubscribes at the first delivery, so only the first resource list is ever used.
            _resourceService.AllResourcesReceived   -= OnReceivedTiles;

            if (_allTiles != null)
            {
                return;
            }

            // Keeps only the tile resources from the list and drops every other resource type.
            _allTiles   = e.GameResources.Where(t => t is TileResourceDto).Cast<TileResourceDto>().ToArray();

            TryCreate();
        }

        private IEnumerator LoadTiles(TileResourceDto[] data)
        {
            // Waits one frame before the first instantiation.
            yield return null;

            foreach (var tile in data)
            {
                // Instantiating through the container lets Zenject run the new view's injected
                // Init.
                var el = _container.InstantiatePrefab(_prefab, _contentRoot);
                // Resets the scale to 1 after parenting under the content root.
                el.transform.localScale = new Vector3(1,1,1);

                var tileController = el.GetComponentInChildren<TileResourceView>();
                tileController.SetData(tile, _tileScalerAnchor, _shadowScalerAnchor);

                _filter.AddItem(el);
                _availableContent.Add(tileController);
                el.GetComponentInChildren<TileNewContentView>().UpdateNewContentBadge();
                // Building one tile per frame spreads the instantiation cost across frames.
                yield return null;
            }
            

            // Raised once, after every tile has been built and added.
            if (_tilesIsReady != null)
            {
                _tilesIsReady.Invoke();
            }
        }
    }
}
