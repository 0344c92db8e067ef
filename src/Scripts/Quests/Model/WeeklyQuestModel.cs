using System;
using I2.Loc;

namespace Assets.Scripts.Quests.Model
{
    /// <summary>
    /// The weekly quest as its panel shows it, read from the server's WeeklyQuestEntry. The title
    /// is the translation of the term "quest_" + action.
    /// </summary>
    public class WeeklyQuestModel
    {
        public WeeklyQuestModel(WeeklyQuestEntry entry)
        {
            QuestTitle = LocalizationManager.GetTranslation("quest_" + entry.action);
            CurrentAmount = entry.currentAmount;
            GoalAmount = entry.goalAmount;
            RewardType = (WeeklyQuestRewardType)Enum.Parse(typeof(WeeklyQuestRewardType), entry.rewardType, true);
            RewardAmount = entry.rewardAmount;
            ExpiredTime = entry.expiredTime;
        }

        public string QuestTitle { get; private set; }

        public int CurrentAmount { get; private set; }

        public int GoalAmount { get; private set; }

        public WeeklyQuestRewardType RewardType { get; private set; }

        public int RewardAmount { get; private set; }

        public string ExpiredTime { get; private set; }
    }
}
