/*
 * Resource level and its hard and soft prices, folded into a single Price.
 */
namespace Assets.Scripts.Domain.Dto.Resources
{
	public class ResourceInfoDto : EntityBase
	{
		public int Level { get; set; }
		public int PriceHC { get; set; }
		public int PriceSC { get; set; }

		public Price Price
		{
			get
			{
				// A nonzero hard price wins: HC 5 with SC 100 gives 5 Hard, HC 0 with SC 100 gives
				// 100 Soft, and both zero gives 0 Soft.
				if (PriceHC != 0)
					return new Price(PriceHC, PriceType.Hard);
				return new Price(PriceSC, PriceType.Soft);
			}
		}
	}
}
