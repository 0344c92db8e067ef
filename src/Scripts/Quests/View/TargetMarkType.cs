/*
 * Two target mark kinds: MoneyBalans = 0 and WeeklyProgressBar = 1.
 */
namespace Assets.Scripts.Quests.View
{
    public enum TargetMarkType
    {
        MoneyBalans,
        WeeklyProgressBar
    }
}
