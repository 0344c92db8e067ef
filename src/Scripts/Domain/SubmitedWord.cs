/*
 * A word a player submitted in a game, with its score, running total, round part, time and
 * extra-point player id.
 */
namespace Assets.Scripts.Domain
{
	[System.Serializable]
	public class SubmitedWord
	{
		public string GameId { get; set; }
		public string PlayerId { get; set; }
		public string Word { get; set; }
		public int CurrentScore { get; set; }
		public int TotalScore { get; set; }
		public RoundPart RoundPart { get; set; }
		public float TimeSec { get; set; }
		public string ExtraPointPlayerId { get; set; }
	}
}
