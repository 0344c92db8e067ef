using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Quests.Model
{
    /// <summary>
    /// All of a player's quests from one fetch: the daily quests and the weekly quest.
    /// </summary>
    public class QuestsModel
    {
        public QuestsModel(DailyQuestResponse response)
        {
            DailyQuests = response.daily.Select(q => new DailyQuestModel(q)).ToList();
            WeeklyQuest = new WeeklyQuestModel(response.weekly);
        }

        public List<DailyQuestModel> DailyQuests { get; private set; }

        public WeeklyQuestModel WeeklyQuest { get; private set; }
    }
}
