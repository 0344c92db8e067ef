/*
 * Request to find players for an arena, optionally within a given game.
 */
using System;

namespace Assets.Scripts.Domain
{
	[System.Serializable]
	public class SearchPlayersRequest
	{
		public string ArenaId { get; set; }
		public string GameId { get; set; }

		public override string ToString()
		{
			// Throws instead of formatting, so logging a request that has no arena fails loudly.
			if (string.IsNullOrEmpty(ArenaId))
				throw new InvalidOperationException("SearchPlayersRequest with empty arena is invalid");

			return string.Format("ARENA={0}, GAMEID={1}", ArenaId, GameId ?? "EMPTY");
		}
	}
}
