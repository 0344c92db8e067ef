/*
 * Connects the lobby's collection, leaderboard and special-offer buttons to their controllers, and
 * rotates the offer button through the active offers. The rotation advances on each lobby
 * activation and whenever a 10-second countdown in Update runs out, and each advance restarts the
 * countdown. The offer button starts hidden and stays hidden while no offers are active.
 */
using System;
using Assets.Scripts.Scenes.Collections;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.Scenes.Leaderboards;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Scenes.Lobby
{
    public class LobbyButtonsController : MonoBehaviour
    {
        [SerializeField] private Button _collectionButton;
        [SerializeField] private Button _leaderboardsButton;
        [SerializeField] private SpecialOfferButtonView _specialOfferButtonView;

        private IGameController _gameController;
        private CollectionController _collectionController;
        private LeaderboardsController _leaderboardsController;
        private SpecialOffersController _specialOffersController;

        [Inject]
        private void Init(
            IGameController gameController,
            CollectionController collectionController,
            LeaderboardsController leaderboardsController,
            SpecialOffersController specialOffersController
        )
        {
            _gameController = gameController;
            _collectionController = collectionController;
            _leaderboardsController = leaderboardsController;
            _specialOffersController = specialOffersController;
            _gameController.LobbyActivated += OnLobbyActivated;
            _collectionButton.onClick.AddListener(_collectionController.Show);
            _leaderboardsButton.onClick.AddListener(_leaderboardsController.ShowHandler);
            _specialOfferButtonView.onClick.AddListener(_specialOffersController.ShowOffer);
            // Hidden until the first rotation finds an active offer.
            _specialOfferButtonView.Hide();
        }

        private void OnDestroy()
        {
            _gameController.LobbyActivated -= OnLobbyActivated;
            _collectionButton.onClick.RemoveListener(_collectionController.Show);
            _leaderboardsButton.onClick.RemoveListener(_leaderboardsController.ShowHandler);
            _specialOfferButtonView.onClick.RemoveListener(_specialOffersController.ShowOffer);
        }
        
        private void OnLobbyActivated(object sender, EventArgs e)
        {
            ShowNextOffer();
        }

        /// <summary>
        /// -1 means no offer is currently shown.
        /// </summary>
        private int _currentOfferIndex = -1;
        private void ShowNextOffer()
        {
            if (_specialOffersController.ActiveOffers.Count > 0)
            {
                // With 3 offers the index goes -1, 0, 1, 2, 0. If the list shrinks to 2 while the
                // index is 2, the else branch wraps it to 0 instead of going out of range.
                if (_currentOfferIndex < _specialOffersController.ActiveOffers.Count - 1)
                {
                    _currentOfferIndex++;
                }
                else
                {
                    _currentOfferIndex = 0;
                }
            }
            else
            {
                // With no offers the index drops back to -1, so a later offer starts again from 0.
                _currentOfferIndex = -1;
            }

            if (_currentOfferIndex >= 0)
            {
                _specialOfferButtonView.Show(_specialOffersController.ActiveOffers[_currentOfferIndex]);
            }
            else
            {
                _specialOfferButtonView.Hide();
            }
            // Every advance, including one triggered by lobby activation, restarts the full
            // interval.
            _currentOfferTime = OFFER_ROTATION_INTERVAL;
        }

        /// <summary>
        /// Starts at 0, so the first Update advances the rotation right away.
        /// </summary>
        private float _currentOfferTime;
        private const int OFFER_ROTATION_INTERVAL = 10;
        public void Update()
        {
            // Counts down in seconds using frame time; reaching zero or below triggers the next
            // offer.
            if (_currentOfferTime > 0)
            {
                _currentOfferTime -= Time.deltaTime;
            }
            else
            {
                ShowNextOffer();
            }
        }
    }
}
