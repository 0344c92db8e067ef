/*
 * Daily quest reward kinds, implicitly Diamond = 0, Gold = 1 and Exp = 2.
 */
namespace Assets.Scripts.Quests.Model
{
    public enum DailyQuestRewardType
    {
        Diamond,
        Gold,
        Exp
    }
}
