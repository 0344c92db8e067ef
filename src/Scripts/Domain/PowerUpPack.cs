/*
 * A shop pack: resource id, price, power-up type and how many it holds.
 */
using Assets.Scripts.Domain.Dto.Resources;

namespace Assets.Scripts.Domain
{
	public class PowerUpPack
	{
		public string ResourceId;
		public Price Price;
		public PowerUp PowerUp;
		public int Amount;
	}
}
