/*
 * One round's outcome: per-player stats, the round's word, and the result-screen timeout.
 */
namespace Assets.Scripts.Domain.Dto
{
	[System.Serializable]
	public class RoundResultDto
	{
		public PlayerRoundStat[] PlayerStates { get; set; }
		public string Word { get; set; }
		public int ResultScreenTimeout { get; set; }
	}
}
