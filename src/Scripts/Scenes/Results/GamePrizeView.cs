/*
 * Shows one player's prize bubble on the results screen. It has an intelligence label, a soft or
 * hard currency icon and an amount text that is filled in as coins land, and it switches between a
 * result panel and a repeat panel.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.UI.Utils;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Scenes.Results
{
	public class GamePrizeView : MonoBehaviour
	{
		[SerializeField] private BubbleAnimView _bubbleAnimView;
		[SerializeField] private TextMeshProUGUI _prizeAmountText;

		[SerializeField] private TextMeshProUGUI _intellectText;
		[SerializeField] private PriceIconView _priceIconView;

		[SerializeField] private GameObject _resultView;
		[SerializeField] private GameObject _repeatView;

		private GamePrize _gamePrize;

		public BubbleAnimView BubbleAnim { get { return _bubbleAnimView; } }

		public Transform TargetPrizeTransform { get { return _bubbleAnimView.transform; } }

		public string PrizeAmountText { set { _prizeAmountText.text = value; } }

		public GamePrize GamePrize
		{
			get
			{
				return _gamePrize;
			}
			set
			{
				_gamePrize = value;
				// Assigning null stores it but leaves the labels and icon as they were.
				if (_gamePrize == null) return;
				_intellectText.text = string.Format("+{0}", _gamePrize.Intelligence);
				// The icon is soft only when the money's non-zero amount equals its soft total,
				// e.g. 500 and 500; any other pair shows hard.
				_priceIconView.PriceType = _gamePrize.Money.NonZeroAmount == _gamePrize.Money.TotalSoft
					? PriceType.Soft
					: PriceType.Hard;
				// The amount starts at "0" because GameResultPrizeController raises it coin by
				// coin.
				_prizeAmountText.text = 0.ToString();
			}
		}

		public bool Repeat
		{
			get { return _repeatView.activeSelf; }
			set
			{
				if (value)
				{
					_resultView.SetActive(false);
					_repeatView.SetActive(true);
				}
				else
				{
					_resultView.SetActive(true);
					_repeatView.SetActive(false);
					// Re-applying the stored prize redraws the labels when leaving repeat mode,
					// which also resets the amount to "0".
					GamePrize = _gamePrize;
				}
			}
		}
	}
}
