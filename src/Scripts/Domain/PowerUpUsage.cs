/*
 * Records which player used which power-up, and when, in seconds.
 */
namespace Assets.Scripts.Domain
{
	public class PowerUpUsage
	{
		public string PlayerId { get; set; }
		public float TimeSec { get; set; }
		public PowerUp PowerUp { get; set; }
	}
}
