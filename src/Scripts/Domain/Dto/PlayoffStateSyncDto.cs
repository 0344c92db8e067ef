/*
 * Snapshot of a playoff: its pairings with their winners, the Losers list, the final result, and
 * the reconnect and active-game flags.
 */
using System;

namespace Assets.Scripts.Domain.Dto
{
	[Serializable]
	public class PlayoffStateSyncDto
	{
		public string GameId { get; set; }
		public PlayoffPairInfo[] Pairs { get; set; }
		public string ArenaId { get; set; }
		public PlayoffResult PlayoffResult { get; set; }
		public string[] Losers { get; set; }
		public bool IsReconnect { get; set; }
		public bool IsActiveGame { get; set; }
	}
}
