using System;

namespace Assets.Scripts.Tournament.Model
{
    /// <summary>
    /// Carries the rankings of the current tournament.
    /// </summary>
    public class TournamentRankingsReceivedArgs : EventArgs
    {
        public TournamentRankings Rankings { get; private set; }

        public TournamentRankingsReceivedArgs(TournamentRankings rankings)
        {
            Rankings = rankings;
        }
    }
}
