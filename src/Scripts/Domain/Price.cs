/*
 * Value type pairing an amount with soft or hard currency; ToString prints an amount of 5 in hard
 * currency as "5 OF Hard".
 */
namespace Assets.Scripts.Domain
{
    [System.Serializable]
    public struct Price
    {
        public int Amount;
        public PriceType Type;

        public Price(int amount, PriceType type)
        {
            Amount = amount;
            Type = type;
        }

        public override string ToString()
		{
			return string.Format("{0:D} OF {1}", Amount, Type);
		}
    }
}
