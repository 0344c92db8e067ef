/*
 * A power-up type paired with an amount.
 */
namespace Assets.Scripts.Domain
{
	public class PowerUpInfo
	{
		public PowerUp PowerUp { get; set; }
		public int Amount { get; set; }
	}
}
