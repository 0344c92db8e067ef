/*
 * Fills the texts of a coin pack item from its first count entry, using the same computations as
 * the gem view. The title is the scaled count. The bonus and bonus-ratio lines are filled only
 * when the bonus is positive.
 */
using System;
using System.Linq;
using Assets.Scripts.Domain.Dto.Resources;
using Zenject;
using I2.Loc;
using Assets.Scripts.UI.Utils;

namespace Assets.Scripts.Scenes.Shop {
    public class ShopItemSoftView : ShopItemViewBase {
        public class ShopItemSoftViewFactory : Factory<ShopItemSoftView> {
        }

        /// <summary>
        /// As in the gem view, the bonus is divided by the count to give a ratio; bonus 100 on
        /// count 400 gives 0.25.
        /// </summary>
        protected override string CreateInfo2Text(ConsumableResource data) {
            var stackCount = data.Counts.First();
            var count = stackCount.Count;
            var bonus = stackCount.BonusCount;
            if (bonus > 0) {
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
