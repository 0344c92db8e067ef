/*
 * Result of using a power-up: the use time, the bonus letter and the seconds added. ToString logs
 * these after the runtime type name.
 */
namespace Assets.Scripts.Domain
{
	public class UsedPowerUpResult
	{
		public PowerUp PowerUp { get; set; }
		public float UseTimeSec { get; set; }
		public char BonusCharacter { get; set; }
		public int AddTimeSec { get; set; }

		public override string ToString()
		{
			return string.Format("{0}: {1}, time ={2}, char = {3}, addTime = {4}", GetType().Name, PowerUp, UseTimeSec, BonusCharacter, AddTimeSec);
		}
	}
}
