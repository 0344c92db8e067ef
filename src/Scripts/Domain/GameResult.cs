/*
 * Final game outcome: per-player results, the total soft prize, and the server and client revenge
 * timeouts.
 */
namespace Assets.Scripts.Domain
{
	[System.Serializable]
	public class GameResult
	{
		public PlayerGameResult[] PlayerResults { get; set; }
		public int PrizeTotalSoft { get; set; }
		public int ServerRevengeTimeout { get; set; }
		public int ClientRevengeTimeout { get; set; }
	}
}
