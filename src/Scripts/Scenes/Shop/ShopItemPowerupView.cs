/*
 * Fills the texts of a power-up item based on the type of its first count entry. The title and
 * first info line are fixed localized strings for each of the four power-up types, and the second
 * info line shows the amount. Any other type gets an empty title and an empty first info line.
 */
using System.Linq;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto.Resources;
using I2.Loc;
using Zenject;

namespace Assets.Scripts.Scenes.Shop {
    public class ShopItemPowerupView : ShopItemViewBase {
        public class ShopItemPowerupViewFactory : Factory<ShopItemPowerupView> {
            
        }

        protected override string CreateInfo2Text(ConsumableResource data) {
            var count = data.Counts.First().Count;
            // The count is inserted into the localized amount text; a count of 3 is passed as 3.
            return string.Format(ScriptLocalization.shop_powerup_amount_info, count);
            
        }

        protected override string CreateTitleText(ConsumableResource data) {
            // The four cases match the types ShopItemCreator routes to this view, so the default
            // is reached only if this view receives data of another type.
            switch (data.Counts.First().Type) {
                case ShopItemType.AddTime:
                    return ScriptLocalization.shop_powerup_title_time;
                case ShopItemType.BonusChar:
                    return ScriptLocalization.shop_powerup_title_key;
                case ShopItemType.Help:
                    return ScriptLocalization.shop_powerup_title_help;
                case ShopItemType.ShowWords:
                    return ScriptLocalization.shop_powerup_title_spy;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Uses the same type mapping as CreateTitleText, with the matching info terms.
        /// </summary>
        protected override string CreateInfo1Text(ConsumableResource data) {
            switch (data.Counts.First().Type) {
                case ShopItemType.AddTime:
                    return ScriptLocalization.shop_powerup_info_time;
                case ShopItemType.BonusChar:
                    return ScriptLocalization.shop_powerup_info_key;
                case ShopItemType.Help:
                    return ScriptLocalization.shop_powerup_info_help;
                case ShopItemType.ShowWords:
                    return ScriptLocalization.shop_powerup_info_spy;
                default:
                    return string.Empty;
            }
        }
    }
}
