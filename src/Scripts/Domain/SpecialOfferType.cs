/*
 * Coins is 0 here but 1 in ShopItemType, so convert by name.
 */
namespace Assets.Scripts.Domain
{
    public enum SpecialOfferType
    {
        Coins,
        Gems,
        CoinsAndGems
    }
}
