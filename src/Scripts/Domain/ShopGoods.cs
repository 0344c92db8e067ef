/*
 * The power-up packs offered in the shop.
 */
namespace Assets.Scripts.Domain
{
	[System.Serializable]
	public class ShopGoods
	{
		public PowerUpPack[] PowerUpPacks { get; set; }
	}
}
