using System.Collections.Generic;
using Assets.Scripts.Leaderboard.Model;

namespace Assets.Scripts.Tournament.Model
{
    /// <summary>
    /// Standings of one tournament. Top is kept in the order received, not sorted by score.
    /// </summary>
    public class TournamentRankings
    {
        public string Id { get; set; }
        public string TournamentId { get; set; }
        public List<LeaderboardEntry> Top { get; set; }
    }
}
