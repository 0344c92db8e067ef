using System;
using I2.Loc;

namespace Assets.Scripts.Quests.Model
{
    /// <summary>
    /// A daily quest as the cards show it, read from the server's DailyQuestEntry. The title is
    /// the translation of the term "quest_" + action, and the crowns it gives are the entry's value.
    /// </summary>
    public class DailyQuestModel
    {
        public DailyQuestModel(DailyQuestEntry entry)
        {
            ID = entry.id;
            QuestAction = entry.action;
            QuestTitle = LocalizationManager.GetTranslation("quest_" + entry.action);
            CurrentAmount = entry.currentAmount;
            GoalAmount = entry.goalAmount;
            CrownAmount = entry.value;
            RewardType = (DailyQuestRewardType)Enum.Parse(typeof(DailyQuestRewardType), entry.rewardType, true);
            RewardAmount = entry.rewardAmount;
            Status = (DailyQuestStatusType)Enum.Parse(typeof(DailyQuestStatusType), entry.status, true);
            Changeable = entry.changeable;
            ClientTracked = entry.clientTracked;
            ExpiredTime = entry.expiredTime;
        }

        public string ID { get; private set; }

        public string QuestAction { get; private set; }

        public string QuestTitle { get; private set; }

        /// <summary>
        /// A float, so the in-progress card divides it by GoalAmount into a fraction for its bar.
        /// </summary>
        public float CurrentAmount { get; private set; }

        public int GoalAmount { get; private set; }

        public int CrownAmount { get; private set; }

        public DailyQuestRewardType RewardType { get; private set; }

        public int RewardAmount { get; private set; }

        public DailyQuestStatusType Status { get; private set; }

        public bool Changeable { get; private set; }

        public bool ClientTracked { get; private set; }

        public string ExpiredTime { get; private set; }
    }
}
