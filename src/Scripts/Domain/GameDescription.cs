/*
 * Describes a game room: its code, prizes, arena, player limits, wait timeout, rounds, bets and
 * linked resource.
 */
namespace Assets.Scripts.Domain
{
	public class GameDescription
	{
		public string RoomCode { get; set; }
		public int PrizeTotalSoft { get; set; }
		public int PrizeTotalHard { get; set; }
		public string Id { get; set; }
		public string ArenaId { get; set; }
		public int MinPlayersCount { get; set; }
		public int MaxPlayersCount { get; set; }
		public int WaitOtherTimeoutSec { get; set; }
		public int RoundsCount { get; set; }
		public int BetSoft { get; set; }
		public int BetHard { get; set; }
		public ResourceInfo Resource { get; set; }

		public override string ToString()
		{
			// The log line shows soft values only; the hard prize, hard bet, Id, RoomCode and wait
			// timeout are left out.
			return string.Format("ArenaId='{0}' ({4} round), Total Prize = {1} (bet ={5}), Players range = [{2}..{3}]", ArenaId, PrizeTotalSoft, MinPlayersCount, MaxPlayersCount, RoundsCount, BetSoft);
		}
	}
}
