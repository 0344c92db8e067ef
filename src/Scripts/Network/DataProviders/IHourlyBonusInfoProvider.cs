/*
 * Claims a bonus and asks for the next bonus time. Both calls return nothing, and each is paired
 * with its own event.
 */
using System;

namespace Assets.Scripts.Network.DataProviders
{
    public interface IHourlyBonusInfoProvider : IApiDataProvider
    {
        event EventHandler<BonusClaimReceivedArgs> BonusClaimReceived;

        event EventHandler<NextBonusTimeReceivedArgs> NextBonusTimeReceived;

        void DoBonusClaim();

        void GetNextBonusTime();
    }
}
