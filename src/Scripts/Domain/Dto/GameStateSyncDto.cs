/*
 * Snapshot of a running game's state: its rounds, the results so far, the words submitted in the
 * current round, the final result, bonus time and playoff figures.
 */
using System;

namespace Assets.Scripts.Domain.Dto
{
	[Serializable]
	public class GameStateSyncDto
	{
		public string GameId { get; set; }
		public int TotalRounds { get; set; }
		public string ArenaId { get; set; }
		public int BetSoft { get; set; }
		public float TotalGameTimeSec { get; set; }
		public RoundDescription[] Rounds { get; set; }
		public RoundResultDto[] RoundResults { get; set; }
		public SubmitedWord[] CurrentWords { get; set; }
		public GameResult GameResult { get; set; }
		public float BonusTimeSec { get; set; }
		public int PlayoffRound { get; set; }
		public int PlayoffPrizeTotalHard { get; set; }
	}
}
