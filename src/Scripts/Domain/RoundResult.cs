/*
 * Round outcome, either built from a game timeline detector's state or filled in by a deserializer
 * through the empty constructor.
 */
using Assets.Scripts.Scenes.MainGame;

namespace Assets.Scripts.Domain
{
	[System.Serializable]
	public class RoundResult
	{
		/* for serialization */
		public RoundResult()
		{

		}

		/// <summary>
		/// Copies the detector's current round result, so state.RoundResult must be set. RoundNum
		/// is CurrentRoundNum plus one, so 0 becomes round 1.
		/// </summary>
		public RoundResult(GameTimeLineDetector state)
		{
			ArenaId = state.ArenaId;
			GameId = state.GameId;
			TotalRounds = state.TotalRounds;
			Word = state.RoundResult.Word;
			PlayerStates = state.RoundResult.PlayerStates;
			ResultScreenTimeout = state.RoundResult.ResultScreenTimeout;
			RoundNum = state.CurrentRoundNum + 1;
		}

		public int RoundNum { get; set; }
		public int TotalRounds { get; set; }
		public PlayerRoundStat[] PlayerStates { get; set; }
		public string Word { get; set; }
		public string ArenaId { get; set; }
		public int ResultScreenTimeout { get; set; }
		public string GameId { get; set; }
	}
}
