/*
 * Fetches badges and the current tournament's rankings and rewards, and claims the last
 * tournament's reward. Every call returns nothing and pairs with its own event, and all calls
 * except the badge request take a language.
 */
using Assets.Scripts.Tournament.Model;
using System;

namespace Assets.Scripts.Tournament.Providers
{
    public interface ITournamentDataProvider 
    {
        event EventHandler<BadgesReceivedArgs> BadgesReceived;

        event EventHandler<TournamentRankingsReceivedArgs> TournamentRankingsReceived;

        event EventHandler<TournamentRewardsReceivedArgs> TournamentRewardsReceived;

        event EventHandler<TournamentRewardClaimedArgs> TournamentRewardClaimed;

        void GetBadges();

        void GetCurrentTournamentRankings(string lang);

        void GetCurrentTournamentRewards(string lang);

        void ClaimLastTournamentReward(string lang);
    }
}
