/*
 * Event data for BadgesReceived; the constructor keeps the caller's list reference unchecked, so
 * listeners share that list, or null.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Tournament.Model
{
    /// <summary>
    /// Carries the tournament badges.
    /// </summary>
    public class BadgesReceivedArgs : EventArgs
    {
        public List<BadgeResource> Badges { get; private set; }

        public BadgesReceivedArgs(List<BadgeResource> badges)
        {
            Badges = badges;
        }
    }
}
