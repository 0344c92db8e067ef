using System;
using Assets.Scripts.Domain;

namespace Assets.Scripts.Network.DataProviders
{
    /// <summary>
    /// Carries the special offers currently on sale.
    /// </summary>
    public class SpecialOffersReceivedArgs : EventArgs
    {
        public SpecialOffersInfo SpecialOffers { get; private set; }

        public SpecialOffersReceivedArgs(SpecialOffersInfo specialOffers)
        {
            SpecialOffers = specialOffers;
        }
    }
}
