using System;

namespace Assets.Scripts.Tournament.Model
{
    /// <summary>
    /// Carries the rewards of the current tournament.
    /// </summary>
    public class TournamentRewardsReceivedArgs : EventArgs
    {
        public TournamentRewards Rewards { get; private set; }

        public TournamentRewardsReceivedArgs(TournamentRewards rewards)
        {
            Rewards = rewards;
        }
    }
}
