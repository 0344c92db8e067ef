/*
 * One player's round record: their info, per-word scores, rank, accepted words and extra points.
 */
namespace Assets.Scripts.Domain
{
	[System.Serializable]
	public class PlayerRoundStat
	{
		public RoundUserInfo Player { get; set; }
		public RoundResultWordInfo[] WordStats { get; set; }
		public GameResultRank ResultRank { get; set; }
		public string[] AcceptedWords { get; set; }
		public int ExtraPoint { get; set; }
	}
}
