/*
 * Event data carrying a BonusNextTimeDto; HourlyBonusInfoProvider fills it from the server or with
 * a one-hour fallback.
 */
using System;
using Assets.Scripts.Domain.Dto;

namespace Assets.Scripts.Network.DataProviders
{
    public class NextBonusTimeReceivedArgs : EventArgs
    {
        public BonusNextTimeDto NextTime { get; private set; }

        public NextBonusTimeReceivedArgs(BonusNextTimeDto nextTime)
        {
            NextTime = nextTime;
        }
    }
}
