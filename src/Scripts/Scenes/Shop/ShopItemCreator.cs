/*
 * Creates a shop item view from a resource by picking a factory based on the type of its first
 * count entry. Gems use the hard view, Coins use the soft view, and the four power-up types use
 * the power-up view. Any other type throws. The item is assigned as the view's Data, which fills
 * the view before it is returned.
 */
using System;
using System.Linq;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto.Resources;
using Zenject;

namespace Assets.Scripts.Scenes.Shop {
    public class ShopItemCreator {
        private ShopItemHardView.ShopItemHardViewFactory _hardFactory;
        private ShopItemSoftView.ShopItemSoftViewFactory _softFactory;
        private ShopItemPowerupView.ShopItemPowerupViewFactory _powerUpFactory;

        [Inject]
        private void Init(ShopItemHardView.ShopItemHardViewFactory hardFactory, ShopItemSoftView.ShopItemSoftViewFactory softFactory, ShopItemPowerupView.ShopItemPowerupViewFactory powerUpFactory) {
            _powerUpFactory = powerUpFactory;
            _softFactory = softFactory;
            _hardFactory = hardFactory;
        }

        public ShopItemViewBase CreateItem(ConsumableResource item) {
            // Only the first count entry decides the view type. First() throws if Counts is empty.
            var count = item.Counts.First();
            ShopItemViewBase result;
            switch (count.Type) {
                case ShopItemType.Gems:
                    result = _hardFactory.Create();
                    break;
                case ShopItemType.Coins:
                    result = _softFactory.Create();
                    break;
                case ShopItemType.BonusChar:
                case ShopItemType.AddTime:
                case ShopItemType.ShowWords:
                case ShopItemType.Help:
                    result = _powerUpFactory.Create();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Setting Data runs the view's UpdateView, so the returned view already shows its
            // texts and price.
            result.Data = item;

            return result;
        }
    }
}
