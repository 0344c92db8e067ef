/*
 * Shop item id, with its localized description and price text.
 */
namespace Assets.Scripts.Domain
{
	public class ShopItemDescription
	{
		public string Id { get; set; }
		public string LocalizedDescription { get; set; }
		public string LocalizedPriceString { get; set; }
	}
}
