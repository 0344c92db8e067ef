/*
 * Builds a GET to the offers endpoint from the configured base URL, the player's auth token and
 * the given language, then runs it as a coroutine on the AsyncProcessor. On success the parsed
 * SpecialOffersInfo is raised through SpecialOffersReceived. Each call starts its own request, so
 * several calls can each raise the event.
 */
using System;
using Assets.Scripts.Configuration;
using Assets.Scripts.Domain;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Network.DataProviders
{
    /// <summary>
    /// Gets the player's special offers, with texts for one language, from the web service.
    /// </summary>
    public class SpecialOfferProvider : ISpecialOfferProvider
    {
        private readonly AsyncProcessor _asyncProcessor;
        private readonly IBuildConfig _buildConfig;
        private readonly IAuthService _authService;

        public event EventHandler<SpecialOffersReceivedArgs> SpecialOffersReceived;

        public SpecialOfferProvider(AsyncProcessor asyncProcessor, IBuildConfig buildConfig, IAuthService authService)
        {
            _asyncProcessor = asyncProcessor;
            _buildConfig = buildConfig;
            _authService = authService;
        }

        /// <summary>
        /// Offers are optional, so a failed request is only logged and no event is raised.
        /// </summary>
        public void GetSpecialOffers(string lang)
        {
            // identityId is the auth service's token, so the offers returned are the current
            // player's, and lang selects the language of their texts.
            var url = $"{_buildConfig.WebServicesBaseUrl}/shop/offers?identityId={_authService.Token}&lang={lang}";
            Debug.LogFormat("Sending get SPECIAL OFFERS, url = {0}", url);

            var request = GameWebRequest.Get(url, null, _buildConfig);
            _asyncProcessor.StartCoroutine(request.StartRequest<SpecialOffersInfo>(offers =>
            {
                OnSpecialOffersReceived(new SpecialOffersReceivedArgs(offers));
            }, ex =>
            {
                Debug.LogException(ex);
            }));
        }

        /// <summary>
        /// Virtual, so a subclass can change or add to how received offers are raised.
        /// </summary>
        protected virtual void OnSpecialOffersReceived(SpecialOffersReceivedArgs e)
        {
            SpecialOffersReceived?.Invoke(this, e);
        }
    }
}
