/*
 * One entry of a consumable: the item type, its base count and a separate bonus count.
 */
using System;

namespace Assets.Scripts.Domain.Dto.Resources
{
    public class StackCount
    {
        public ShopItemType Type { get; set; }
        public int Count { get; set; }
        public int BonusCount { get; set; }
    }
}
