namespace Assets.Scripts.Quests.Model
{
    /// <summary>
    /// Body of the daily quest posts (change, take reward, approve). Field names are the JSON
    /// member names the server reads.
    /// </summary>
    public class DailyQuestRequest
    {
        public string playerId;
        public string questId;
    }
}
