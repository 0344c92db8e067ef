/*
 * Fetches quests via the QuestsReceived event. Changing, approving or taking a quest's reward
 * instead report through per-call success callbacks, and the reward callback yields a weekly quest
 * model.
 */
using Assets.Scripts.Quests.Model;
using System;

namespace Assets.Scripts.Quests.Provider
{
    public interface IQuestsProvider 
    {
        event Action<QuestsModel> QuestsReceived;

        event Action<DailyQuestModel> DailyQuestRewardTaked;

        void GetQuests();

        void PostChangeQuest(string questId, Action<DailyQuestModel> successCallBack);

        void PostTakingReward(DailyQuestModel questData, Action<WeeklyQuestModel> successCallBack);

        void PostApproveQuest(string questId, Action<DailyQuestModel> successCallBack);
    }
}
