/*
 * Power-up values are PowerUp's plus two: AddTime is 2 here, 0 in PowerUp.
 */
namespace Assets.Scripts.Domain
{
    public enum ShopItemType
    {
        Gems, 
        Coins, 
        AddTime, 
        BonusChar, 
        Help, 
        ShowWords
    }
}
