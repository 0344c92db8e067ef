namespace Assets.Scripts.Quests.Model
{
    /// <summary>
    /// Each value is the number of crowns a daily quest card gives, compared as an int with
    /// DailyQuestModel.CrownAmount.
    /// </summary>
    public enum DailyQuestCardCrownAmount
    {
        Base = 0,
        One = 1,
        Three = 3
    }
}
