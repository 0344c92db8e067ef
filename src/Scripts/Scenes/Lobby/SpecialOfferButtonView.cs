/*
 * Lobby button that presents one special offer with a panel and icon picked by offer type, a
 * localized title and a live countdown. Show copies data from the offer info into the properties,
 * and each setter redraws through UpdateVisuals only when its value changed. Update then ticks a
 * separate countdown every frame. A click raises onClick with the sale id of the offer last passed
 * to Show.
 */
using System;
using Assets.Scripts.Domain;
using Assets.Scripts.UI.Utils;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.Scenes.Lobby
{
	public class SpecialOfferButtonView : MonoBehaviour {

		private const string OfferTitleMetaKey = "title_loc_id";

		[Header("Offer")]
		[SerializeField]
		private string _title;
		[SerializeField]
		private float _timeRemaining;
		[SerializeField]
		private SpecialOfferType _offerType;

		[Header("Controls")]
		[SerializeField]
		private Image _panelImage;
		[SerializeField]
		private Image _iconImage;
		[SerializeField]
		private Button _button;
		[SerializeField]
		private TextMeshProUGUI _titleText;
		[SerializeField]
		private TextMeshProUGUI _durationText;
		[SerializeField]
		private ShowHideAnimationHelper _animator;

		[Header("Resources")]
		[SerializeField]
		private Sprite[] _panelSprites;
		[SerializeField]
		private Sprite[] _iconSprites;

		public string Title {
			get { return _title; }
			set {
				if (PropertySetter.SetClass(ref _title, value)) {
					UpdateVisuals();
				}
			}
		}

		public float TimeRemaining {
			get { return _timeRemaining; }
			set {
				if (PropertySetter.SetStruct(ref _timeRemaining, value)) {
					UpdateVisuals();
				}
				// The countdown restarts on every assignment, even when the value is unchanged and
				// no redraw happens.
				_currentTimeRemaining = value;
			}
		}

		public SpecialOfferType OfferType {
			get { return _offerType; }
			set {
				if (PropertySetter.SetStruct(ref _offerType, value)) {
					UpdateVisuals();
				}
			}
		}

		private void Awake() {
			// The lambda reads _offerItemInfo when the click happens, not when Awake runs, so it
			// uses whatever offer Show stored most recently.
			_button.onClick.AddListener(() => {
				onClick.Invoke(_offerItemInfo.saleId);
			});
		}

		private void Update() {
			// Once the countdown reaches zero or below, the text stops updating and keeps its last
			// value.
			if (_currentTimeRemaining > 0) {
				_currentTimeRemaining -= Time.deltaTime;
				TimeSpan timespan = TimeSpan.FromSeconds(_currentTimeRemaining);
				// Hours come from TotalHours truncated, so 90000 seconds formats as 25 hours, 0
				// minutes and 0 seconds, with no days part.
				_durationText.text = string.Format(ScriptLocalization.specoffer_pattern_time, (int)timespan.TotalHours, timespan.Minutes, timespan.Seconds);
			}
		}

		public void Show(SpecialOfferItemInfo offerItemInfo) {
			_offerItemInfo = offerItemInfo;
			OfferType = _offerItemInfo.offerType;
			Title = LocalizationManager.GetTranslation(offerItemInfo.item.Info.GetMetaValue(OfferTitleMetaKey));
			TimeRemaining = _offerItemInfo.expires;
			gameObject.SetActive(true);
		}

		public void Hide() {
			gameObject.SetActive(false);
		}

		public SpecialOfferButtonClickedEvent onClick = new SpecialOfferButtonClickedEvent();

		private float _currentTimeRemaining;

		private SpecialOfferItemInfo _offerItemInfo;

		private void UpdateVisuals() {
			// The enum's integer value indexes both sprite arrays, so each array needs one sprite
			// per offer type, in enum order.
			_panelImage.sprite = _panelSprites[(int)_offerType];
			_iconImage.sprite = _iconSprites[(int)_offerType];

			_titleText.text = _title;

			TimeSpan timespan = TimeSpan.FromSeconds(_timeRemaining);
			_durationText.text = string.Format(ScriptLocalization.specoffer_pattern_time, (int)timespan.TotalHours, timespan.Minutes, timespan.Seconds);
		}
	}
}
