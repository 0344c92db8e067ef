using System.Collections.Generic;

namespace Assets.Scripts.Quests.Model
{
    /// <summary>
    /// Body of GET /quest/daily/{token}: the player's daily quests and the weekly quest. Field
    /// names match the server JSON for Newtonsoft binding.
    /// </summary>
    public class DailyQuestResponse
    {
        public List<DailyQuestEntry> daily;
        public WeeklyQuestEntry weekly;
    }
}
