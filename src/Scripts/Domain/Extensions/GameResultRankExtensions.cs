/*
 * Maps a game rank to a sort key, so places order 1, 2, 3 with unranked players last.
 */
using System;

namespace Assets.Scripts.Domain.Extensions
{
	public static class GameResultRankExtensions
	{
		public static int GetSortId(this GameResultRank rank)
		{
			switch (rank)
			{
				// int.MaxValue sorts None after every place; any rank not listed here throws.
				case GameResultRank.None:
					return int.MaxValue;
				case GameResultRank.Place1:
					return 1;
				case GameResultRank.Place2:
					return 2;
				case GameResultRank.Place3:
					return 3;
				default:
					throw new ArgumentOutOfRangeException("rank", rank, null);
			}
		}
	}
}
