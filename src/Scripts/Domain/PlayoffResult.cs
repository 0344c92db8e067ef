/*
 * Playoff winner with Soft and Hard amounts.
 */
namespace Assets.Scripts.Domain
{
	[System.Serializable]
    public class PlayoffResult
    {
        public GamePlayerInfo Winner { get; set; }
        public int Soft { get; set; }
        public int Hard { get; set; }
    }
}
