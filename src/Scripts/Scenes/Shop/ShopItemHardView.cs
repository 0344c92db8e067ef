/*
 * Fills the texts of a gem pack item from its first count entry. The title is the scaled count.
 * The two info lines appear only when the bonus is positive and are otherwise empty.
 */
using System.Linq;
using Assets.Scripts.Domain.Dto.Resources;
using Zenject;
using I2.Loc;
using Assets.Scripts.UI.Utils;


namespace Assets.Scripts.Scenes.Shop {
    public class ShopItemHardView : ShopItemViewBase {
        /// <summary>
        /// This factory is empty and is only used by ShopItemCreator to create hard views.
        /// </summary>
        public class ShopItemHardViewFactory : Factory<ShopItemHardView> {
            
        }

        protected override string CreateInfo2Text(ConsumableResource data) {
            var stackCount = data.Counts.First();
            var count = stackCount.Count;
            var bonus = stackCount.BonusCount;

            if (bonus > 0) {
                // The value passed in is the ratio bonus/count, not a percentage; bonus 50 on
                // count 200 gives 0.25, and the localized format decides how that is shown.
                var percent = ((float)bonus) / count;
                return string.Format(ScriptLocalization.shop_caption_save, percent);
            } 
            return string.Empty;
        }

        protected override string CreateInfo1Text(ConsumableResource data) {
            var bonus = data.Counts.First().BonusCount;
            if (bonus > 0) {
                return string.Format(ScriptLocalization.shop_caption_purchasebonus, NumberFormatter.Scaled.Format(bonus));
            }
            return string.Empty;
        }

        protected override string CreateTitleText(ConsumableResource data) {
            return NumberFormatter.Scaled.Format(data.Counts.First().Count);
        }
    }
}
