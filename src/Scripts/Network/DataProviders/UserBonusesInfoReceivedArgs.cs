/*
 * Event data carrying an array of power-up info. Unlike the other args classes here, its property
 * has a public setter, so handlers can replace the array.
 */
using System;
using Assets.Scripts.Domain;

namespace Assets.Scripts.Network.DataProviders
{
    public class UserBonusesInfoReceivedArgs : EventArgs
    {
        public PowerUpInfo[] UserPowerups { get; set; }
        public UserBonusesInfoReceivedArgs(PowerUpInfo[] userPowerups)
        {
            UserPowerups = userPowerups;
        }
    }
}
