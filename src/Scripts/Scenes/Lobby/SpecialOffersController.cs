using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Domain;
using Assets.Scripts.Localization;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.Services;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.Lobby
{
    /// <summary>
    /// Keeps the player's special offers that have not expired yet. They are requested again each
    /// time the lobby is activated, and their products are listed with the store so the dialog can
    /// show localized prices.
    /// </summary>
    public class SpecialOffersController : MonoBehaviour
    {
        [SerializeField]
        private SpecialOfferDialogView _specialOfferDialog;

        private ISpecialOfferProvider _specialOfferProvider;
        private IRealMoneyStoreService _realMoneyStoreService;
        private ILocalizationService _localizationService;
        private IGameController _gameController;

        private readonly List<SpecialOfferItemInfo> _activeOffers = new List<SpecialOfferItemInfo>();

        public List<SpecialOfferItemInfo> ActiveOffers
        {
            get { return _activeOffers; }
        }

        [Inject]
        private void Init(IRealMoneyStoreService realMoneyStoreService, ISpecialOfferProvider specialOfferProvider, ILocalizationService localizationService, IGameController gameController)
        {
            _realMoneyStoreService = realMoneyStoreService;
            _specialOfferProvider = specialOfferProvider;
            _localizationService = localizationService;
            _gameController = gameController;

            _specialOfferProvider.SpecialOffersReceived += OnSpecialOffersReceived;
            _gameController.LobbyActivated += OnLobbyActivated;
        }

        private void OnDestroy()
        {
            if (_specialOfferProvider != null)
            {
                _specialOfferProvider.SpecialOffersReceived -= OnSpecialOffersReceived;
                _gameController.LobbyActivated -= OnLobbyActivated;
            }
        }

        /// <summary>
        /// Each offer's expires is its remaining seconds; it counts down here, and an offer is
        /// dropped when it reaches zero.
        /// </summary>
        private void Update()
        {
            foreach (var offer in _activeOffers)
            {
                offer.expires -= Time.deltaTime;
            }
            _activeOffers.RemoveAll(o => o.expires <= 0);
        }

        /// <summary>
        /// Opens the offer dialog on the given offer; a null or unknown id opens the first one.
        /// </summary>
        public void ShowOffer(string offerId)
        {
            _specialOfferDialog.ShowOffer(offerId);
        }

        private void OnLobbyActivated(object sender, EventArgs e)
        {
            _specialOfferProvider.GetSpecialOffers(_localizationService.GetUserDictionary());
        }

        private void OnSpecialOffersReceived(object sender, SpecialOffersReceivedArgs e)
        {
            _activeOffers.Clear();
            if (e.SpecialOffers != null && e.SpecialOffers.items != null)
            {
                _activeOffers.AddRange(e.SpecialOffers.items.Where(o => o.expires > 0));
            }

            if (_activeOffers.Count > 0)
            {
                _realMoneyStoreService.InitializeIAP(_activeOffers.Select(o => o.item.Info.Id));
            }
        }
    }
}
