/*
 * Callers subscribe to the events before calling a request method, since a reply comes back only
 * as an event; three protected On methods raise them with this provider as sender, and do nothing
 * while no handler is attached.
 */
using System;
using Assets.Scripts.Tournament.Model;

namespace Assets.Scripts.Tournament.Providers
{
    /// <summary>
    /// Base of the tournament data providers: each request is left to the subclass, which reports
    /// its reply through the matching raise method.
    /// </summary>
    public abstract class TournamentDataProviderBase : ITournamentDataProvider
    {
        public event EventHandler<BadgesReceivedArgs> BadgesReceived;
        public event EventHandler<TournamentRankingsReceivedArgs> TournamentRankingsReceived;
        public event EventHandler<TournamentRewardsReceivedArgs> TournamentRewardsReceived;
        public event EventHandler<TournamentRewardClaimedArgs> TournamentRewardClaimed;

        public abstract void GetBadges();

        /// <summary>
        /// The lang string is handed to the subclass as is; this base neither checks nor stores it.
        /// </summary>
        public abstract void GetCurrentTournamentRankings(string lang);

        public abstract void GetCurrentTournamentRewards(string lang);

        public abstract void ClaimLastTournamentReward(string lang);

        /// <summary>
        /// Overrides that skip the base call stop the event reaching its subscribers.
        /// </summary>
        protected virtual void OnBadgesReceived(BadgesReceivedArgs e)
        {
            BadgesReceived?.Invoke(this, e);
        }

        protected virtual void OnTournamentRankingsReceived(TournamentRankingsReceivedArgs e)
        {
            TournamentRankingsReceived?.Invoke(this, e);
        }

        protected virtual void OnTournamentRewardsReceived(TournamentRewardsReceivedArgs e)
        {
            TournamentRewardsReceived?.Invoke(this, e);
        }
    }
}
