namespace Assets.Scripts.Quests.Model
{
    /// <summary>
    /// The weekly quest as the server sends it, shaped like DailyQuestEntry. Field names match the
    /// server JSON for Newtonsoft binding.
    /// </summary>
    public class WeeklyQuestEntry
    {
        public string action;
        public int goalAmount;
        public int currentAmount;
        /// <summary>
        /// The name of a WeeklyQuestRewardType member.
        /// </summary>
        public string rewardType;
        public int rewardAmount;
        public string expiredTime;
    }
}
