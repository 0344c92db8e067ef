/*
 * One leaderboard reply: the day's leader, the top list (requested as up to 100 rows), and the
 * current player's own entry and place.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Leaderboard.Model
{
    [Serializable]
    public class LeaderboardInfo
    {
        public LeaderboardEntry DayLeader { get; set; }
        public List<LeaderboardEntry> Top { get; set; }
        public LeaderboardEntry CurrentPlayer { get; set; }
        public int CurrentPlayerPlace { get; set; }
    }
}
