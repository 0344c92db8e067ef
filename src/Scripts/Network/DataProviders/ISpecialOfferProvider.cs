/*
 * Requests special offers for a language, paired with a matching event.
 */
using System;

namespace Assets.Scripts.Network.DataProviders
{
    public interface ISpecialOfferProvider : IApiDataProvider
    {
        event EventHandler<SpecialOffersReceivedArgs> SpecialOffersReceived;

        void GetSpecialOffers(string lang);
    }
}
