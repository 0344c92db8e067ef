/*
 * Leaderboard periods: Day is the zero default, then Week and All.
 */
namespace Assets.Scripts.Leaderboard.Model
{
    public enum PeriodType
    {
        Day,
        Week,
        All
    }
}
