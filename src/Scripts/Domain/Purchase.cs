/*
 * Purchase record: currency, price as a number and as formatted text, and product and transaction
 * ids; only code in this assembly can set them.
 */
namespace Assets.Scripts.Domain
{
	public class Purchase
	{
		public string Currency { get; internal set; }
		public decimal ItemPrice { get; internal set; }
		public string ItemPriceFormatted { get; internal set; }
		public string ProductId { get; internal set; }
		public string TransactionId { get; internal set; }
	}
}
