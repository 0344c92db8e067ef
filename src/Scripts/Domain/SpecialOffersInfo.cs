/*
 * Special offers list: each item wraps a sale id, a consumable resource and an expiry, and its
 * offer type comes from the resource's offer_type meta value. SpecialOfferItem flattens one stack
 * count into a type and an amount.
 */
using System.Collections.Generic;
using Assets.Scripts.Domain.Dto.Resources;

namespace Assets.Scripts.Domain
{
	public class SpecialOffersInfo
	{
		public List<SpecialOfferItemInfo> items;
	}

	public class SpecialOfferItemInfo
	{
		private const string OfferTypeMetaKey = "offer_type";

		public string saleId;
		public ConsumableResource item;
		public float expires;

		public SpecialOfferType offerType
		{
			// Computed on every access, so item and item.Info must be set.
			get { return GetOfferType(item.Info.GetMetaValue(OfferTypeMetaKey)); }
		}

		private static SpecialOfferType GetOfferType(string metaValue)
		{
			switch (metaValue)
			{
				case "coins": return SpecialOfferType.Coins;
				case "gems": return SpecialOfferType.Gems;
				case "coins_and_gems": return SpecialOfferType.CoinsAndGems;
				default: return SpecialOfferType.Coins;
			}
		}
	}

	[System.Serializable]
	public class SpecialOfferItem
	{
		public ShopItemType resourceType;
		public int amount;

		/// <summary>
		/// Bonus items take BonusCount and offer items take Count from the same StackCount, so
		/// Count 100 with BonusCount 20 gives 20 and 100.
		/// </summary>
		public static SpecialOfferItem CreateBonusItem(StackCount bonus)
		{
			return new SpecialOfferItem {resourceType = bonus.Type, amount = bonus.BonusCount};
		}

		public static SpecialOfferItem CreateOfferItem(StackCount item)
		{
			return new SpecialOfferItem {resourceType = item.Type, amount = item.Count};
		}
	}
}
