/*
 * Names the leaderboards passed to IAchievementsProvider.ReportScore; Top is the only one.
 */
namespace Achievements
{
    public enum LeaderboardCode
    {
        Top,
    }
}
