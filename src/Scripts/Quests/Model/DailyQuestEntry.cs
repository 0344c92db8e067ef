/*
 * Plain field container that QuestsProvider names as the response type of its change and approve
 * requests and wraps in a DailyQuestModel.
 */
namespace Assets.Scripts.Quests.Model
{
    public class DailyQuestEntry
    {
        public string id;
        public string action;
        public int goalAmount;
        public int currentAmount;
        public string arena;
        public string rewardType;
        public int rewardAmount;
        public int value;
        public string expiredTime;
        public string status;
        public bool changeable;
        public bool clientTracked;
    }
}
