/*
 * One player's final standing: their info, prize, rank and extra point count.
 */
namespace Assets.Scripts.Domain
{
	[System.Serializable]
	public class PlayerGameResult
	{
		public GamePlayerInfo PlayerInfo { get; set; }
		public GamePrize Prize { get; set; }
		public GameResultRank Rank { get; set; }
		public int ExtraPoint { get; set; }
	}
}
