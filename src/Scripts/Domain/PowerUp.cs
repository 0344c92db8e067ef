/*
 * The four power-ups; ShopItemType repeats these names after Gems and Coins.
 */
namespace Assets.Scripts.Domain
{
    public enum PowerUp
    {
        AddTime,
        BonusChar,
        Help,
        ShowWords
    }
}
