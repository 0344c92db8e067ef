/*
 * Soft and hard currency totals, with an affordability check and null-tolerant addition.
 */
namespace Assets.Scripts.Domain
{
	[System.Serializable]
	public class Money
	{
		public Money()
		{

		}

		public Money(int soft, int hard)
		{
			TotalSoft = soft;
			TotalHard = hard;
		}

		public int TotalSoft { get; set; }
		public int TotalHard { get; set; }

		public int NonZeroAmount
		{
			get
			{
				// Soft comes first: S:3 H:5 gives 3, S:0 H:5 gives 5, and a negative soft total
				// also falls through to hard.
				return TotalSoft <= 0 ? TotalHard : TotalSoft;
			}
		}

		public bool CanBuy(Price price)
		{
			// Checks only the wallet that matches the price type, so S:100 H:2 cannot buy 5 Hard
			// but can buy 5 Soft.
			return price.Type == PriceType.Hard ? TotalHard >= price.Amount : TotalSoft >= price.Amount;
		}


		public override string ToString()
		{
			return string.Format("S:{0} H:{1}", TotalSoft, TotalHard);
		}
		public static Money operator +(Money m1, Money m2)
		{
			// A null side counts as zero, so null + S:1 H:2 gives a new S:1 H:2; neither operand
			// is changed.
			if(m1 == null) m1 = new Money(0, 0);
			if(m2 == null) m2 = new Money(0, 0);
			return new Money(m1.TotalSoft + m2.TotalSoft, m1.TotalHard+ m2.TotalHard);
		}
	}
}
