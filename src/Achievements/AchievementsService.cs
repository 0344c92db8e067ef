/*
 * Turns game events into achievement and leaderboard calls on the provider passed to the
 * constructor, which is the service's only state. Each event method maps to fixed achievement
 * codes. Some events unlock an achievement, and others add one step to a counted achievement.
 * Intelligence scores always go to the Top leaderboard.
 */
namespace Achievements
{
    public class AchievementsService
    {

        /// <summary>
        /// Every public method ends in a call on this provider, so the service does no counting or
        /// bookkeeping of its own.
        /// </summary>
        private readonly IAchievementsProvider _achievementsProvider;

        public AchievementsService(IAchievementsProvider achievementsProvider)
        {
            _achievementsProvider = achievementsProvider;
        }

        public void UnlockAchievement(AchievementCode achievementCode)
        {
            _achievementsProvider.UnlockAchievement(achievementCode);
        }

        public void IncrementAchievement(AchievementCode achievementCode, int steps)
        {
            _achievementsProvider.IncrementAchievement(achievementCode, steps);
        }

        public void ReportScore(LeaderboardCode leaderboardCode, long score)
        {
            _achievementsProvider.ReportScore(leaderboardCode, score);
        }

        /// <summary>
        /// Shortcut that pins the leaderboard to LeaderboardCode.Top, so callers pass only the
        /// score.
        /// </summary>
        public void ReportIntelligence(long score)
        {
            ReportScore(LeaderboardCode.Top, score);
        }

        /// <summary>
        /// One game played makes two calls: an unlock of WelcomeAboard and one step toward
        /// Beginner. Calling it again repeats both, so any handling of repeated unlocks rests with
        /// the provider.
        /// </summary>
        public void IncrementGamesPlayedAchievements()
        {
            UnlockAchievement(AchievementCode.WelcomeAboard);

            IncrementAchievement(AchievementCode.Beginner, 1);
        }

        /// <summary>
        /// A single win adds one step to each of five win-count achievements, as five separate
        /// provider calls.
        /// </summary>
        public void IncrementGamesWonAchievements()
        {
            IncrementAchievement(AchievementCode.Master, 1);
            IncrementAchievement(AchievementCode.Grandmaster, 1);
            IncrementAchievement(AchievementCode.GiantSlayer, 1);
            IncrementAchievement(AchievementCode.RisingStar, 1);
            IncrementAchievement(AchievementCode.Triumphant, 1);
        }

        /// <summary>
        /// Only a streak of 5 or more unlocks Superstar. A streak of 4 does nothing, and a streak
        /// of 7 sends the unlock again on every call.
        /// </summary>
        public void UpdateWinningStreakAchievements(int currentStreak)
        {
            if (currentStreak >= 5)
            {
                UnlockAchievement(AchievementCode.Superstar);
            }
        }

        public void IncrementThreeLetterAchievements()
        {
            IncrementAchievement(AchievementCode.WordCatcher, 1);
        }

        public void IncrementSevenLetterAchievements()
        {
            IncrementAchievement(AchievementCode.AllSeeing, 1);
        }

        public void UnlockEightLetterAchievements()
        {
            UnlockAchievement(AchievementCode.SupremeIntelligence);
        }

        public void UnlockUseSpyAchievements()
        {
            UnlockAchievement(AchievementCode.Pathfinder);
        }

        public void IncrementUseHintAchievements()
        {
            IncrementAchievement(AchievementCode.Oracle, 1);
        }

        public void IncrementUseTimeAchievements()
        {
            IncrementAchievement(AchievementCode.Clockmaker, 1);
        }

        public void IncrementPrivateGamesPlayedAchievements()
        {
            IncrementAchievement(AchievementCode.LifeOfTheParty, 1);
        }

        public void IncrementVideoWatchedAchievements()
        {
            IncrementAchievement(AchievementCode.Director, 1);
        }

        public void IncrementTileBoughtAchievements()
        {
            IncrementAchievement(AchievementCode.Collector, 1);
        }
    }
}
