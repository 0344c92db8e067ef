/*
 * Event data that carries a list of achievement states, copied from the sequence given to the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Achievements
{
	public class UserAchievementsStateChangedEventArgs : EventArgs
    {
        public List<UserAchievementState> States { get; private set; }

        public UserAchievementsStateChangedEventArgs(IEnumerable<UserAchievementState> states)
        {
            // A new list, independent of the caller's sequence. A null argument throws
            // ArgumentNullException.
            States = states.ToList();
        }
    }
}
