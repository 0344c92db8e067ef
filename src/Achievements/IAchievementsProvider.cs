namespace Achievements
{
    /// <summary>
    /// Adds, increments, reports achievements in different social platforms.
    /// </summary>
    public interface IAchievementsProvider
    {
        void UnlockAchievement(AchievementCode achievementCode);

        void IncrementAchievement(AchievementCode achievementCode, int steps);
    
        /// <summary>
        /// The score is a long, so totals beyond int range can be reported.
        /// </summary>
        void ReportScore(LeaderboardCode leaderboardCode, long score);
    }
}
