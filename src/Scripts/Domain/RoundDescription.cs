/*
 * Setup of one round: the players, the word, the bonus letter, round and pre-round times, the
 * power-ups used, and the extra-point player's id.
 */
namespace Assets.Scripts.Domain
{
	[System.Serializable]
	public class RoundDescription
	{
		public RoundUserInfo[] Players { get; set; }
		public string Word { get; set; }
		public char BonusChar { get; set; }
		public int TimeSec { get; set; }
		public int PreRoundTime { get; set; }
		public PowerUpUsage[] UsedPowerUps { get; set; }
		public string ExtraPointPlayerId { get; set; }
	}
}
