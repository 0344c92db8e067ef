/*
 * Timeline step before each round. It prepares the round's char set, word pad, power-ups and bonus
 * char from the timeline state, then fits the countdown into the time left in this step. StartFrom
 * can be entered partway through, so timeOffset picks one of four paths: a delayed countdown at
 * normal speed, a faster countdown, no countdown, or set-up only when the step has already run
 * out. Each path calls StartPreRoundCountdown and shows the game screen, either at once or from
 * RunAnimator after the delay.
 */
using System.Collections;
using System.Linq;
using Assets.Scripts.Domain;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame.TimeLiners
{
    public class PreRoundHandler : MonoBehaviour, ITimeLineComponent
    {
        [SerializeField] private CharController _bonusCharController;
        [SerializeField] private Animator _countDownAnimator;
        [SerializeField] private AudioSource _countDownSfx;

        [SerializeField] private TMPro.TextMeshProUGUI _roundNum;

        private IGameProcessController _gameProcessController;
        private UserPowerUpsController _userPowerUpsController;
        private ICharScoreProvider _charScoreProvider;
        private Assets.Scripts.Localization.ILocalizationService _localizationService;
        private UI.ScreenManager _screenManager;
        private CharSetController _charSetController;
        private WordController _wordController;

        public float DurationSec { get; set; }

        [Inject]
        private void Init(
            IGameProcessController gameProcessController,
            UserPowerUpsController userPowerUpsController,
            ICharScoreProvider charScoreProvider,
            Assets.Scripts.Localization.ILocalizationService localizationService,
            UI.ScreenManager screenManager,
            CharSetController charSetController,
            WordController wordController)
        {
            _gameProcessController = gameProcessController;
            _userPowerUpsController = userPowerUpsController;
            _charScoreProvider = charScoreProvider;
            _localizationService = localizationService;
            _screenManager = screenManager;
            _charSetController = charSetController;
            _wordController = wordController;
        }

        public void StartFrom(GameTimeLineDetector state, float timeOffset)
        {
            Debug.LogFormat("Pre round started from {0}", timeOffset);
            var round = state.CurrentRound;
            // CurrentRoundNum is shown plus one, so round 0 is labelled 1.
            _roundNum.SetText((state.CurrentRoundNum + 1).ToString());
            _charSetController.Init(round.Word.ToCharArray(), 3);
            
            // Input stays disabled through this step; RoundHandler enables it when the round
            // starts.
            _charSetController.Enabled = false;
            // A null UsedPowerUps counts as empty, so the bonus char is then treated as not
            // opened.
            var bonusCharOpened = (round.UsedPowerUps ?? new PowerUpUsage[0]).Any(p => p.PowerUp == PowerUp.BonusChar);
            _wordController.Init(round.Word.Length);
            _wordController.SetBonusPadVisibility(bonusCharOpened);
            
            _userPowerUpsController.UpdatePowerUps(state);
            
            _bonusCharController.Init(round.BonusChar, CharState.Enabled, true, _localizationService.GetUserDictionary(), _charScoreProvider, _charSetController, _wordController, CharType.CharSetChar, null);
            _bonusCharController.IsBonusChar = true;
            // The bonus char stays locked unless a BonusChar power-up was used in this round.
            _bonusCharController.IsLocked = !bonusCharOpened;

            if (timeOffset < DurationSec)
            {
                // The countdown animation lasts 2.95 s at speed 1, and with less than 1 s left it
                // is not played.
                const float animationDurationSec = 2.95f;
                const float delaySec = 1f;
                var remainingStateTime = DurationSec - timeOffset;
                // Example: DurationSec 5 and timeOffset 1 leave 4 s, which is more than 2.95, so
                // the countdown starts at normal speed after 1.05 s and ends with the step.
                if (remainingStateTime > animationDurationSec)
                {
                    var delay = remainingStateTime - animationDurationSec;
                    Debug.LogFormat("PreRound will show countdown in normal speed after {1} sec, remainingStateTime = {0}", remainingStateTime, delay);
                    StartCoroutine(RunAnimator(_countDownAnimator, delay));
                }
                else if (remainingStateTime >= delaySec)
                {
                    _gameProcessController.StartPreRoundCountdown();
                    _screenManager.Show(UI.GameScreen.Game);
                    // Example: 2 s left gives speed 2.95 / 2 = 1.475, which is within the 2.5
                    // limit, so the animation plays faster to fit. With 1.1 s left the speed is
                    // about 2.68 and the animation is skipped. This path plays no sound.
                    var speed = animationDurationSec / remainingStateTime;
                    if (speed <= 2.5)
                    {
                        Debug.LogFormat("PreRound will show countdown in fast speed = {0}", speed);
                        _countDownAnimator.speed = speed;
                        _countDownAnimator.SetTrigger("Show");
                    }
                    else
                    {
                        Debug.LogFormat("PreRound will NOT show countdown because too fast speed = {0}", speed);
                    }
                }
                else
                {
                    // Less than 1 s is left, so only the countdown state and screen change happen.
                    _gameProcessController.StartPreRoundCountdown();
                    _screenManager.Show(UI.GameScreen.Game);
                }
            }
            else
            {
                // timeOffset is at or past DurationSec, so the step is already over and nothing is
                // animated.
                Debug.LogFormat("Pre round out of time, just component initialization (time = {0} / {1})", timeOffset, DurationSec);
                _gameProcessController.StartPreRoundCountdown();
                _screenManager.Show(UI.GameScreen.Game);
            }
        }

        /// <summary>
        /// Waits out the delay, then switches to the game screen and plays the countdown and its
        /// sound together. Only this normal-speed path plays the sound.
        /// </summary>
        private IEnumerator RunAnimator(Animator countDownAnimator, float delay)
        {
            yield return new WaitForSeconds(delay);
            _gameProcessController.StartPreRoundCountdown();
            _screenManager.Show(UI.GameScreen.Game);
            countDownAnimator.SetTrigger("Show");
            _countDownSfx.Play();
        }
    }
}
