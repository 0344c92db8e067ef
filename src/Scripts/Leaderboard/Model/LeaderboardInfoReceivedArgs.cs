/*
 * Event payload carrying one leaderboard reply; Info is null when the fetch failed, so handlers
 * must check it before use.
 */
using System;

namespace Assets.Scripts.Leaderboard.Model
{
    public class LeaderboardInfoReceivedArgs : EventArgs
    {
        public LeaderboardInfo Info { get; private set; }
        public LeaderboardInfoReceivedArgs(LeaderboardInfo info)
        {
            Info = info;
        }
    }
}
