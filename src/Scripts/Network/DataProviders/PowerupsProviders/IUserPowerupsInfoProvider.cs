/*
 * Requests the user's power-up info, paired with a bonuses-received event.
 */
using System;

namespace Assets.Scripts.Network.DataProviders.PowerupsProviders
{
    public interface IUserPowerupsInfoProvider
    {
        void GetInfo();

        event EventHandler<UserBonusesInfoReceivedArgs> UserBonusesReceived;
    }
}
