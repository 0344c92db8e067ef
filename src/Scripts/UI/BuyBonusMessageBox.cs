/*
 * Message box that offers one power-up pack for purchase. Show(pack) stores the pack and fills the
 * price button and power-up view before showing. On confirm it checks the balance: if the pack is
 * affordable it raises the confirmation with BonusBuyConfirmedArgs, plays a sound and asks the
 * shop service to buy the matching consumable resource; otherwise it opens the not-enough-money
 * box. The shop service's start and bought events disable and re-enable the price button while a
 * purchase runs, and both handlers are removed on destroy.
 */
using System;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.UI.Utils;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.UI
{
    public class BuyBonusMessageBox : MessageBoxBase
    {
        public PricedButton PricedButton;
        public PowerUpView PowerUpView;
        public NotEnoughMoneyMessageBox NotEnoughMoney;

        [SerializeField]
        private AudioSource _itemBoughtSfx;

        /// <summary>
        /// Set only by Show(PowerUpPack); OnConfirmed reads it, so the box must have been shown
        /// with a pack before it is confirmed.
        /// </summary>
        private PowerUpPack _powerUpPack;

        private IMoneyService _moneyService;
        private IResourceService _resourceService;
        private IShopOperationService _shopOperationService;

        [Inject]
        private void Init(IMoneyService moneyService, IResourceService resourceService, IShopOperationService shopOperationService)
        {
            _shopOperationService = shopOperationService;
            _resourceService = resourceService;
            _moneyService = moneyService;

            _shopOperationService.StartingBuyOperation += OnStartBuy;
            _shopOperationService.ShopItemBought += OnBought;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            _shopOperationService.StartingBuyOperation -= OnStartBuy;
            _shopOperationService.ShopItemBought -= OnBought;
        }


        public void Show(PowerUpPack powerUpPack)
        {
            if (powerUpPack == null)
            {
                throw new ArgumentNullException("powerUpPack");
            }

            _powerUpPack = powerUpPack;
            PricedButton.Price = powerUpPack.Price;
            PowerUpView.PowerUp = powerUpPack.PowerUp;
            Show();
        }

        /// <summary>
        /// The incoming args are not forwarded; the base receives BonusBuyConfirmedArgs carrying
        /// the current pack instead.
        /// </summary>
        protected override void OnConfirmed(EventArgs args)
        {
            if (_moneyService.Money.CanBuy(_powerUpPack.Price))
            {
                base.OnConfirmed(new BonusBuyConfirmedArgs(_powerUpPack));
                // If the resource id does not resolve to a ConsumableResource, the confirmation
                // has already been raised but no sound plays and no purchase is requested.
                var powerUpResource = _resourceService.GetResourceById(_powerUpPack.ResourceId) as ConsumableResource;
                if (powerUpResource != null)
                {
                    if (_itemBoughtSfx != null)
                    {
                        _itemBoughtSfx.Play();
                    }

                    _shopOperationService.Buy(powerUpResource);
                }
            }
            else
            {
                // The box is given the price, the current balance, the power-up and the pack
                // amount.
                NotEnoughMoney.Show(_powerUpPack.Price, _moneyService.Money, _powerUpPack.PowerUp, _powerUpPack.Amount);
            }
        }


        /// <summary>
        /// Disabling the button blocks a second purchase until OnBought re-enables it.
        /// </summary>
        private void OnStartBuy(object sender, ShopItemBoughtArgs e)
        {
            PricedButton.Interactable = false;
        }


        private void OnBought(object sender, ShopItemBoughtArgs e)
        {
            PricedButton.Interactable = true;
        }
    }
}
