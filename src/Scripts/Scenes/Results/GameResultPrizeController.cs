/*
 * Plays the prize-fund hand-out after a game. ShowRewarding shows the fund with its total, then
 * walks the players. Each player with non-zero money gets a burst of flying coins sized by rank.
 * Every coin lowers the fund text and, on landing, raises that player's amount. The fund total and
 * the player views' prize amounts are the state shared between the steps.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Extensions;
using Assets.Scripts.UI.Utils;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Scenes.Results
{
	public class GameResultPrizeController : MonoBehaviour
	{
		[SerializeField] private ShowHideAnimationHelper _prizeAnimation;
		[SerializeField] private BubbleAnimView _fondBubbleAnim;
		[SerializeField] private TextMeshProUGUI _prizeAmountText;
		[SerializeField] private GameObject _prizeGO;

		[SerializeField] private AudioSource _changePrizeAmountSound;

		/// <summary>
		/// Kept so a new ShowRewarding stops a hand-out that is still running instead of running
		/// two at once.
		/// </summary>
		private Coroutine _showRewardingCoroutine;
		private int _targetFondAmount;
		private int _currentFondAmount;

		private const float SHOW_PRIZE_ANIMATION_DELAY = .5f;
		private const float DELAY_BETWEEN_COIN         = .04f;
		private const float MOVING_TIME_PRIZE          = 1.7f;
		private const float DEVIATION_POWER            = 200f;
		private const int COIN_AMOUNT_PLACE_1          = 10;
		private const int COIN_AMOUNT_PLACE_2          = 5;
		private const int COIN_AMOUNT_PLACE_3          = 2;
		private const int COIN_AMOUNT_PLACE_NONE       = 2;

		private IEnumerator ShowRewardingCoroutine(IEnumerable<GameResultPlayerView> players)
		{
			foreach(var player in players)
			{
				// Callers must pass only views with data; players whose money is null or zero get
				// no coins.
				if(player.Data.Prize.Money !=null && player.Data.Prize.Money.NonZeroAmount > 0)
				{
					switch(player.Data.Rank)
					{
						case GameResultRank.Place1:
							yield return RewardPlayer(player, COIN_AMOUNT_PLACE_1);
							break;
						case GameResultRank.Place2:
							yield return RewardPlayer(player, COIN_AMOUNT_PLACE_2);
							break;
						case GameResultRank.Place3:
							yield return RewardPlayer(player, COIN_AMOUNT_PLACE_3);
							break;
						case GameResultRank.None:
							yield return RewardPlayer(player, COIN_AMOUNT_PLACE_NONE);
							break;
					}
					// One frame's pause separates one player's burst from the next.
					yield return null;
				}
			}

			// Waits two coin flight times so the last coins land before the fund panel hides.
			yield return new WaitForSeconds(MOVING_TIME_PRIZE + MOVING_TIME_PRIZE);
			_prizeAnimation.Hide();
			yield return new WaitForSeconds(SHOW_PRIZE_ANIMATION_DELAY);
		}

		private IEnumerator RewardPlayer(GameResultPlayerView player, int coinAmount)
		{
			// Integer division spreads the soft total over the coins. For example, 1005 over 10
			// coins gives 100 each, so the amounts shown run 100, 200 … 1000.
			int coinCost = player.Data.Prize.Money.TotalSoft / coinAmount;
			for (int i=1; i <= coinAmount; ++i)
			{
				_changePrizeAmountSound.Play();
				// The clone is parented under the player's bubble with its world position kept,
				// then moved to the fund's position, so it flies from the fund to the player.
				var moving = Instantiate(_prizeGO, player.GamePrizeView.TargetPrizeTransform, true)
					.AddComponent<MovingView>();
				moving.transform.SetAsLastSibling();
				moving.transform.position = _prizeGO.transform.position;
				moving.PrizeAmount = i*coinCost;
				moving.MoveToAndDestroy(player.GamePrizeView.TargetPrizeTransform, MOVING_TIME_PRIZE, DEVIATION_POWER,
					prizeView =>
					{
						player.GamePrizeView.BubbleAnim.PlayAnim();

						// Each coin carries the running total for its index, so the text shows
						// that value when the coin lands.
						player.GamePrizeView.PrizeAmountText = NumberFormatter.ScaledThousands.Format(prizeView.PrizeAmount);
					});

				DecreaseFond(coinCost);

				yield return new WaitForSeconds(DELAY_BETWEEN_COIN);
			}
		}

		private void DecreaseFond(int amount)
		{
			_fondBubbleAnim.PlayAnim();
			_currentFondAmount -= amount;
			_prizeAmountText.text = NumberFormatter.ScaledThousands.Format(_currentFondAmount);

			// Once the fund reaches zero or below, its text and coin are hidden instead of showing
			// a non-positive number.
			if (_currentFondAmount <= 0)
			{
				_prizeAmountText.text = string.Empty;
				_prizeGO.SetActive(false);
			}
		}

		public IEnumerator ShowRewarding(IEnumerable<GameResultPlayerView> players, int prizeAmount)
		{
			_prizeGO.SetActive(true);
			
			_currentFondAmount = prizeAmount;
			_targetFondAmount = 0;

			// The starting total uses the delimited format, while later decreases use the
			// scaled-thousands format.
			_prizeAmountText.text = NumberFormatter.Delimited.Format(_currentFondAmount);

			_prizeAnimation.Show();
			yield return new WaitForSeconds(SHOW_PRIZE_ANIMATION_DELAY);
			if(_showRewardingCoroutine != null)
				StopCoroutine(_showRewardingCoroutine);

			_showRewardingCoroutine = StartCoroutine(ShowRewardingCoroutine(players));
			yield return _showRewardingCoroutine;
		}
	}
}
