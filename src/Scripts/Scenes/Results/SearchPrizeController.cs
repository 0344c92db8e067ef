/*
 * Animates the start prize pool. ShowStartFond resets the counters, shows the panel and runs a
 * coroutine that flies coins from each player's bet to the prize transform in ten waves. Each
 * arriving coin calls FondPrizeMoveFinishedHandler, which adds its amount to the displayed pool
 * while the pool is below the target. Both counters are shared with that handler, so ShowStartFond
 * must reset them before coins fly.
 */
using Assets.Scripts.Scenes.SearchOpponents;
using Assets.Scripts.UI.Utils;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Scenes.Results
{
    public class SearchPrizeController : MonoBehaviour
    {
        [SerializeField] private ShowHideAnimationHelper _prizeAnimation = null;
        [SerializeField] private BubbleAnimView _fondBubbleAnim = null;
        [SerializeField] private TextMeshProUGUI _prizeAmountText = null;
        [SerializeField] private Transform _prizeTransform = null;
        [SerializeField] private AudioSource _changePrizeAmountSound = null;

        private Coroutine _showStartFondCoroutine = null;
        private int _targetFondAmount;
        private int _currentFondAmount;

        private const float SHOW_PRIZE_ANIMATION_DELAY = .5f;
        private const float FOND_MOVING_TIME_PRIZE = 1f;
        private const float DELAY_BETWEEN_COIN = 0.15f;
        private const int COIN_COUNT = 10;
        private const float DEVIATION_POWER = 100f;

        private IEnumerator ShowStartFondCoroutine(List<SearchPlayerView> fondPlayers)
        {
            for(int k = 1 ; k <= COIN_COUNT; ++k)
            {
                foreach (var playerView in fondPlayers)
                {
                    playerView.PrizeGO.SetActive(true);
                    // Integer division: a bet of 1005 gives coins of 100, so the bet text counts
                    // down 905, 805 and so on, and the ten coins carry 1000 in total.
                    var amount = playerView.GamePlayerInfoData.BetSoft / COIN_COUNT;
                    playerView.CurrentBetAmountText = NumberFormatter.ScaledThousands.Format(
                        playerView.GamePlayerInfoData.BetSoft - k * amount);
                    // The clone is parented to this transform at the prize object's world position
                    // and handed to MoveToAndDestroy with a 1 s flight.
                    var moveView = Instantiate(playerView.PrizeGO, transform, true).AddComponent<MovingView>();
                    moveView.transform.position = playerView.PrizeGO.transform.position;
                    
                    moveView.PrizeAmount = amount;
                    moveView.MoveToAndDestroy(_prizeTransform, FOND_MOVING_TIME_PRIZE, DEVIATION_POWER, FondPrizeMoveFinishedHandler);

                    // After the tenth wave, the original prize object and bet text are cleared.
                    if(k == COIN_COUNT)
                    {
                        playerView.CurrentBetAmountText = string.Empty;
                        playerView.PrizeGO.SetActive(false);
                    }
                }

                yield return new WaitForSeconds(DELAY_BETWEEN_COIN);
            }

            // Ten waves 0.15 s apart plus this 2.5 s pause make the coroutine last 4 s, leaving
            // time for the last 1 s flights to land.
            yield return new WaitForSeconds(2.5f);
        }

        private void FondPrizeMoveFinishedHandler(MovingView prizeInstView)
        {
            // The check runs before adding, so the count can pass the target by less than one
            // coin, and coins landing after that are ignored.
            if (_currentFondAmount < _targetFondAmount)
            {
                _prizeTransform.gameObject.SetActive(true);

                _changePrizeAmountSound.Play();
                _fondBubbleAnim.PlayAnim();
                
                _currentFondAmount += prizeInstView.PrizeAmount;
                _prizeAmountText.text = NumberFormatter.ScaledThousands.Format(_currentFondAmount);
            }
        }
        

        public IEnumerator ShowStartFond(List<SearchPlayerView> fondPlayers, int prizeAmount)
        {
            _currentFondAmount = 0;
            _targetFondAmount = prizeAmount;


            _prizeTransform.gameObject.SetActive(false);
            _prizeAmountText.text = string.Empty;

            _prizeAnimation.Show();

            yield return new WaitForSeconds(SHOW_PRIZE_ANIMATION_DELAY);
            
            // Any earlier coin sequence is stopped so two sequences do not feed the same counter.
            if(_showStartFondCoroutine != null)
                StopCoroutine(_showStartFondCoroutine);

            _showStartFondCoroutine = StartCoroutine(ShowStartFondCoroutine(fondPlayers));

            yield return _showStartFondCoroutine;
        }
    }
}
