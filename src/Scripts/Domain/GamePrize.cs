/*
 * What a player wins: money, experience and intelligence.
 */
namespace Assets.Scripts.Domain
{
	[System.Serializable]
	public class GamePrize
	{
		public Money Money { get; set; }
		public int Exp { get; set; }
		public int Intelligence { get; set; }
	}
}
