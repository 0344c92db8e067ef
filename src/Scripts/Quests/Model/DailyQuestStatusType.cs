/*
 * Daily quest states, implicitly numbered InProgress = 0 through Fail = 3.
 */
namespace Assets.Scripts.Quests.Model
{
    public enum DailyQuestStatusType
    {
        InProgress,
        Complete,
        RewardTaken,
        Fail
    }
}
