/*
 * Arena settings read from a resource. Player limits, duration, rounds and modes are serialized
 * fields. The JsonIgnore members are derived on each read, either from the Info meta map or by
 * comparing the mode strings, and are never written to JSON.
 */
using Newtonsoft.Json;

namespace Assets.Scripts.Domain.Dto.Resources
{
	public class ArenaResourceDto : ResourceBase
	{
		public int MinPlayers { get; set; }
		public int MaxPlayers { get; set; }
		public int Duration { get; set; }
		public int Rounds { get; set; }
		public bool FairPlay { get; set; }
		public bool PrivateArena { get; set; }
		public string ScoreMode { get; set; }
		public string GameMode { get; set; }
		public bool DisableRoundPart { get; set; }
		public bool OneWinner { get; set; }

		/// <summary>
		/// Looked up in Info's meta map on every access rather than stored.
		/// </summary>
		[JsonIgnore]
		public string DescriptionTermId => Info.GetMetaValue("loc_term_id");
		[JsonIgnore]
		public int Difficulty => Info.GetMetaValueAsInt("difficulty");
		[JsonIgnore]
		public string DifficultyTermId => Info.GetMetaValue("loc_diffuculty_id");
		[JsonIgnore]
		public int IntelligenceMultiplier => Info.GetMetaValueAsInt("i_multiplier");
		/// <summary>
		/// Exact, case-sensitive comparison, so "cumulative" does not match.
		/// </summary>
		[JsonIgnore]
		public bool IsCululativeScoreMode => ScoreMode == "CUMULATIVE";
		[JsonIgnore]
		public bool IsMostValuableScoreMode => ScoreMode == "MOST_VALUABLE";
		/// <summary>
		/// GameMode must equal PLAYOFF exactly for this to be true.
		/// </summary>
		[JsonIgnore]
		public bool IsPlayoffGameMode => GameMode == "PLAYOFF";
		/// <summary>
		/// The digits a private-table code is typed from, one tile each, so a code uses each digit
		/// at most once.
		/// </summary>
		[JsonIgnore]
		public string AvailableDigits => "0123456789";
	}
}
