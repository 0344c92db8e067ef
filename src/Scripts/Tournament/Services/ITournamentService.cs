/*
 * Fetches current tournament data, saves last rankings and advancement from a PlayerRanking, and
 * claims rewards. Results are reported through data-ready, advancement-ready and reward-claimed
 * events.
 */
using Assets.Scripts.Tournament.Model;
using System;

namespace Assets.Scripts.Tournament.Services
{
    public interface ITournamentService
    {
        event EventHandler<TournamentDataReadyArgs> TournamentDataReady;

        event EventHandler<AdvancementDataReadyArgs> AdvancementDataReady;

        event EventHandler<TournamentRewardClaimedArgs> TournamentRewardsClaimed;

        void GetCurrentTournamentData();

        void SaveLastRankings(PlayerRanking ranking);

        void SaveLastAdvancement(PlayerRanking ranking);

        void ClaimTournamentRewards();
    }
}
