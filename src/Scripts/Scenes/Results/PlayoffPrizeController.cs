/*
 * Plays a playoff prize as a countdown of flying coins. RewardPlayer sets the amount, stops any
 * hand-out already running and starts a coroutine. The coroutine spawns one coin per step while
 * the amount text counts down, and every landing coin pulses the stored target bubble.
 */
using System.Collections;
using Assets.Scripts.Scenes.MainGame;
using Assets.Scripts.UI.Utils;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Scenes.Results
{
	public class PlayoffPrizeController : MonoBehaviour
	{
		[SerializeField] private TextMeshProUGUI _prizeAmountText;
		[SerializeField] private GameObject _prizeGO;
		[SerializeField] private AudioSource _changePrizeAmountSound;
		[SerializeField] private AudioSource _winSound;

		private Coroutine _rewardPlayerCoroutine;	
		/// <summary>
		/// Shared by all coins in flight, so a new RewardPlayer call redirects the landing pulse of
		/// older coins to the new target.
		/// </summary>
		private BubbleAnimView _targetAnim;
		
		private const float TIME_BEFORE_START_REWARDING = .5f;
		private const float TIME_BETWEEN_SPAWN_PRIZE    = .3f;
		private const float MOVING_PRIZE_TO_TARGET_TIME = 1.1f;
		private const float DEVIATION_POWER             = 200f;
		
		private IEnumerator RewardPlayerCoroutine(Transform targetTransform, int prizeAmount)
		{
			_prizeGO.SetActive(true);
			_winSound.Play();
			yield return new WaitForSeconds(TIME_BEFORE_START_REWARDING);
			// The loop runs from the amount down to zero inclusive, so it spawns one more coin
			// than the amount. For 3, four coins spawn 0.3 s apart while the text shows 3, 2, 1
			// and is then cleared.
			for (int i=prizeAmount; i >= 0; --i)
			{
				_changePrizeAmountSound.Play();
				var moving = Instantiate(_prizeGO, targetTransform, true).AddComponent<MovingView>();
				moving.transform.SetAsLastSibling();
				moving.MoveToAndDestroy(targetTransform, MOVING_PRIZE_TO_TARGET_TIME, DEVIATION_POWER, PrizeMoveFinishedHandler);
				if (i == 0)
				{
					// The last coin hides the source coin and clears its label.
					_prizeGO.SetActive(false);
					_prizeAmountText.text = string.Empty;
				}
				else
				{
					_prizeAmountText.text = NumberFormatter.Delimited.Format(i);
				}

				yield return new WaitForSeconds(TIME_BETWEEN_SPAWN_PRIZE);
			}
		}

		private void PrizeMoveFinishedHandler(MovingView prizeInstView)
		{
			_targetAnim.PlayAnim();
		}

		public void RewardPlayer(Transform targetTransform, BubbleAnimView targetAnim, int prizeAmount)
		{
			_targetAnim = targetAnim;
			_prizeAmountText.text = NumberFormatter.Delimited.Format(prizeAmount);
			if (_rewardPlayerCoroutine != null)
				StopCoroutine(_rewardPlayerCoroutine);
			
			_rewardPlayerCoroutine = StartCoroutine(RewardPlayerCoroutine(targetTransform, prizeAmount));
		}

		public void ShowPrizeWithoutAnim(int prizeAmount)
		{
			// Sets only the label, without coins, sounds or stopping a running hand-out.
			_prizeAmountText.text = NumberFormatter.Delimited.Format(prizeAmount);
		}
	}
}
