/*
 * Requests a time bonus, with results paired to BonusInfoReceived.
 */
using Assets.Scripts.Domain;
using System;

namespace Assets.Scripts.Network
{
    public interface ITimeBonusService
    {
        event EventHandler<BonusInfoArgs> BonusInfoReceived;

        void GetBonus();
    }
}
