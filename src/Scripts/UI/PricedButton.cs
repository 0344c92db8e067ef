/*
 * Shows a price on a button with a hard or soft currency icon. The text colour tells whether the
 * user's balance covers the price. The colour is set when the price is assigned and again on every
 * money change from the injected service. That subscription is dropped in OnDestroy.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Network;
using Assets.Scripts.UI.Utils;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.UI
{
    [RequireComponent(typeof(Button))]
    public class PricedButton : MonoBehaviour
    {
        public Image HardIcon, SoftIcon;
        public TextMeshProUGUI PriceText;

        [SerializeField]
        public Selectable _button;

        public Color NotEnoughMoney = Color.white;
        public Color EnoughMoney = Color.white;

        private Price _price;
        private Money _userMoney;
        private IMoneyService _moneyService;
        

        /// <summary>
        /// Passes straight through to the serialized _button selectable.
        /// </summary>
        public bool Interactable
        {
            get { return _button.interactable; }
            set
            {
                _button.interactable = value;
            }
        }


        [Inject]
        void Init(IMoneyService moneyService)
        {
            _moneyService = moneyService;
            _moneyService.MoneyChanged += OnMoneyUpdated;
        }


        /// <summary>
        /// Uses the balance carried by the event rather than reading the service, so the colour
        /// follows the newest value.
        /// </summary>
        private void OnMoneyUpdated(object sender, MoneyReceivedArgs e)
        {
            PriceText.color = e.Money.CanBuy(Price) ? EnoughMoney : NotEnoughMoney;
        }

        /// <summary>
        /// Setting the price needs PriceText and the money service to be present; the two icons are
        /// optional. While the service has no balance yet, the price is drawn in the EnoughMoney
        /// colour.
        /// </summary>
        public Price Price
        {
            get { return _price; }
            set
            {
                _price = value;

                PriceText.text = NumberFormatter.ScaledThousands.Format(_price.Amount);

                if (HardIcon != null)
                    HardIcon.gameObject.SetActive(_price.Type == PriceType.Hard);
                
                if (SoftIcon != null)
                    SoftIcon.gameObject.SetActive(_price.Type == PriceType.Soft);

                var money = _moneyService.Money;
                PriceText.color = (money == null || money.CanBuy(Price)) ? EnoughMoney : NotEnoughMoney;
            }
        }

        private void OnDestroy()
        {
            if (_moneyService != null)
            {
                _moneyService.MoneyChanged -= OnMoneyUpdated;
                _moneyService = null;
            }
        }
    }
}
