/*
 * Renders one special offer and counts its time down locally. Refresh copies the public properties
 * into the texts, the item views and the bonus view, and restarts the countdown from
 * TimeRemaining. Update subtracts the frame time from a private copy, so TimeRemaining itself does
 * not change. A press of the buy button is passed on as onBuy.
 */
using System;
using Assets.Scripts.Domain;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.Scenes.Lobby
{
    /// <summary>
    /// The content of the special offer dialog. The dialog sets the properties and then calls
    /// Refresh, which shows them; the time remaining then counts down every frame.
    /// </summary>
    public class SpecialOfferView : MonoBehaviour
    {
        [Header("Controls")]
        [SerializeField] private OfferBackgroundView _background;
        [SerializeField] private TextMeshProUGUI _titleText;
        [SerializeField] private TextMeshProUGUI _descriptionText;
        [SerializeField] private TextMeshProUGUI _discountText;
        [SerializeField] private TextMeshProUGUI _priceText;
        [SerializeField] private TextMeshProUGUI _basePriceText;
        [SerializeField] private TextMeshProUGUI _durationText;
        [SerializeField] private OfferBonusView[] _offerItemViews;
        [SerializeField] private OfferBonusView _bonusItemView;
        [SerializeField] private Button _buyButton;

        public UnityEvent onBuy = new UnityEvent();

        /// <summary>
        /// Seconds left, kept as a working copy of TimeRemaining; each Refresh resets it.
        /// </summary>
        private float _currentTimeRemaining;

        public SpecialOfferType OfferType { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public int Discount { get; set; }
        public string PriceLocalized { get; set; }
        public string BasePriceLocalized { get; set; }
        public SpecialOfferItem[] OfferItems { get; set; }
        public SpecialOfferItem BonusItem { get; set; }
        public float TimeRemaining { get; set; }

        private void Awake()
        {
            _buyButton.onClick.AddListener(OnBuyClicked);
        }

        private void OnDestroy()
        {
            _buyButton.onClick.RemoveListener(OnBuyClicked);
        }

        private void Update()
        {
            // Counting stops at zero, and the text keeps its last value.
            if (_currentTimeRemaining > 0)
            {
                _currentTimeRemaining -= Time.deltaTime;
                UpdateDuration();
            }
        }

        public void Refresh()
        {
            _background.OfferType = OfferType;
            _titleText.text = Title;
            _descriptionText.text = Description;
            // Discount is a whole percentage, so 25 is shown as -25%.
            _discountText.text = string.Format("-{0}%", Discount);
            _priceText.text = PriceLocalized;
            _basePriceText.text = BasePriceLocalized;

            // One view per offered item; views beyond the items are hidden.
            for (var i = 0; i < _offerItemViews.Length; i++)
            {
                // A null OfferItems hides every item view. With 2 items and 3 views, views 0 and 1
                // show items 0 and 1 and view 2 is hidden; items beyond the last view are not
                // shown.
                var hasItem = OfferItems != null && i < OfferItems.Length;
                _offerItemViews[i].gameObject.SetActive(hasItem);
                if (hasItem)
                {
                    _offerItemViews[i].Item = OfferItems[i];
                    _offerItemViews[i].Refresh();
                }
            }

            // A bonus with a zero or negative amount counts as no bonus, and its view is hidden.
            var hasBonus = BonusItem != null && BonusItem.amount > 0;
            _bonusItemView.gameObject.SetActive(hasBonus);
            if (hasBonus)
            {
                _bonusItemView.Item = BonusItem;
                _bonusItemView.Refresh();
            }

            _currentTimeRemaining = TimeRemaining;
            UpdateDuration();
        }

        private void UpdateDuration()
        {
            // The last frame's subtraction can go below zero, hence the clamp. For example, 3725.4
            // seconds gives 1 hour, 2 minutes and 5 seconds, with the fraction dropped. Hours come
            // from TotalHours, so 26 hours shows as 26, not 2.
            var timespan = TimeSpan.FromSeconds(Mathf.Max(0f, _currentTimeRemaining));
            _durationText.text = string.Format(ScriptLocalization.specoffer_pattern_time, (int)timespan.TotalHours, timespan.Minutes, timespan.Seconds);
        }

        private void OnBuyClicked()
        {
            onBuy.Invoke();
        }
    }
}
