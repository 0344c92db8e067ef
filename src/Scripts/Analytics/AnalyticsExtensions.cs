/*
 * Extension helpers that find one player's entry in round and game results by matching the player
 * id, and map power-up enum values to the string ids used in analytics events. A player who is not
 * in the results yields an empty word list, a null prize or place 0.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto;

namespace Assets.Scripts.Analytics
{
	public static class AnalyticsExtensions
	{
		public static IEnumerable<string> GetPlayerWords(this RoundResultDto roundResult, string userId)
		{
			var stat = GetPlayerStat(roundResult, userId);
			if (stat != null)
			{
				// Materialises the words into a new list at call time.
				var words = stat.WordStats.Select(ws => ws.Word).ToList();
				return words;
			}
			return Enumerable.Empty<string>();
		}

		public static Money GetPlayerPrizeMoney(this GameResult gameResult, string userId)
		{
			var stat = GetPlayerStat(gameResult, userId);
			// The null-conditional returns null for a missing player instead of throwing.
			return stat?.Prize.Money;
		}

		public static int GetPlayerPlace(this GameResult gameResult, string userId)
		{
			var stat = GetPlayerStat(gameResult, userId);
			if (stat != null)
			{
				return PlaceFromRank(stat.Rank);
			}
			return 0;
		}

		public static int GetPlayerPlace(this RoundResultDto roundResult, string userId)
		{
			var stat = GetPlayerStat(roundResult, userId);
			if (stat != null)
			{
				return PlaceFromRank(stat.ResultRank);
			}
			return 0;
		}

		private static PlayerGameResult GetPlayerStat(GameResult gameResult, string userId)
		{
			// FirstOrDefault takes the first match if the id occurs more than once, or null if it
			// does not occur.
			return gameResult.PlayerResults.Where(ps => ps.PlayerInfo.PlayerId == userId).FirstOrDefault();
		}

		private static PlayerRoundStat GetPlayerStat(RoundResultDto roundResult, string userId)
		{
			return roundResult.PlayerStates.Where(ps => ps.Player.PlayerId == userId).FirstOrDefault();
		}

		private static int PlaceFromRank(GameResultRank resultRank)
		{
			switch (resultRank)
			{
				case GameResultRank.Place1:
					return 1;
				case GameResultRank.Place2:
					return 2;
				case GameResultRank.Place3:
					return 3;
				// Every rank other than Place1 to Place3 collapses to 4.
				default:
					return 4;
			}
		}

		public static string GetPowerUpId(this PowerUp powerUp)
		{
			switch (powerUp)
			{
				case PowerUp.ShowWords:
					return "spy";
				case PowerUp.BonusChar:
					return "extra_letter";
				case PowerUp.Help:
					return "hint";
				case PowerUp.AddTime:
					return "extra_time";
				// Unmapped power-ups give an empty string, which callers still send as an
				// attribute value.
				default:
					return string.Empty;
			}
		}
	}
}
