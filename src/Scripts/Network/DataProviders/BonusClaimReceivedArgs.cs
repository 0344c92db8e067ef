/*
 * Event payload wrapping the bonus claim DTO produced by the hourly bonus provider.
 */
using System;
using Assets.Scripts.Domain.Dto;

namespace Assets.Scripts.Network.DataProviders
{
    public class BonusClaimReceivedArgs : EventArgs
    {
        public BonusClaimDto Bonus { get; private set; }

        public BonusClaimReceivedArgs(BonusClaimDto bonus)
        {
            Bonus = bonus;
        }
    }
}
