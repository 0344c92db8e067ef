/*
 * Weekly quest reward kinds, implicitly numbered Diamond = 0 through ExtraLetter = 5.
 */
namespace Assets.Scripts.Quests.Model
{
    public enum WeeklyQuestRewardType
    {
        Diamond,
        Gold,
        ExtraTime,
        Spy,
        Hint,
        ExtraLetter,
    }
}
