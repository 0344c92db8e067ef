/*
 * Amounts an entry grants for each currency and power-up kind, plus the maximum number of repeats.
 */
namespace Assets.Scripts.Domain
{
	public class RewardedActionEntry : EntityBase
	{
		public int Gems { get; set; }
		public int Coins { get; set; }
		public int ExtraTime { get; set; }
		public int Hint { get; set; }
		public int ExtraLetter { get; set; }
		public int Spy { get; set; }
		public int MaxRepeat { get; set; }
	}
}
