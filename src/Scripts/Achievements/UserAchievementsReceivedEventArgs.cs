/*
 * Event data that carries a list of user achievements, copied from the sequence given to the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Domain;

namespace Assets.Scripts.Achievements
{
	public class UserAchievementsReceivedEventArgs : EventArgs
    {
        public List<UserAchievement> Achievements { get; private set; }

        public UserAchievementsReceivedEventArgs(IEnumerable<UserAchievement> achievements)
        {
            // ToList makes a new list, so later changes to the source do not affect it. A null
            // argument makes ToList throw ArgumentNullException.
            Achievements = achievements.ToList();
        }
    }
}
