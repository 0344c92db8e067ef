/*
 * One leaderboard row: player identity, avatar link, name and score; IsGuest is true when Name
 * contains "Guest" anywhere, case-sensitively.
 */
using System;

namespace Assets.Scripts.Leaderboard.Model
{
    [Serializable]
    public class LeaderboardEntry
    {
        public string PlayerId { get; set; }
        public string AvatarUrl { get; set; }
        public string Name { get; set; }
        public double Score { get; set; }
        public bool IsGuest => Name.Contains("Guest");
    }
}
