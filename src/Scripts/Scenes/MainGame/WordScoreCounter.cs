/*
 * Shows what the word being composed is worth: the sum of each letter's score for the user's
 * dictionary locale, times the current round part's factor. The factor is 1 when the arena
 * disables round parts. The sum is recalculated on every WordChanged from the word controller, and
 * the display is redrawn on each PartChanged from the timer. _score keeps the raw sum, and the
 * factor is applied only for display.
 */
using System.Linq;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Extensions;
using Assets.Scripts.Localization;
using Assets.Scripts.Scenes.Domain;
using Assets.ScriptableObjects.Scripts;
using TMPro;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame
{
    public class WordScoreCounter: MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI _text = null;
        
        [SerializeField]
        private ShowHideAnimationHelper _animationHelper = null;
        
        private int _score;
        private int _scoreFactor;
        private GameTimer _gameTimer;
        private IEnteredWordController _wordController;
        private ICharScoreProvider _charScoreProvider;
        private ILocalizationService _localizationService;
        
        private IGameController _gameController;

        [Inject]
        private void Init(
            GameTimer gameTimer, 
            IEnteredWordController wordController, 
            ICharScoreProvider charScoreProvider,
            ILocalizationService localizationService,
            IGameController gameController)
        {
            _wordController = wordController;
            _gameTimer = gameTimer;
            _charScoreProvider = charScoreProvider;
            _localizationService = localizationService;
            _gameController = gameController;
            _gameTimer.PartChanged += OnTimePartChanged;
            _wordController.WordChanged += OnWordChanged;
        }

        private void OnDestroy()
        {
            _gameTimer.PartChanged -= OnTimePartChanged;
            _wordController.WordChanged -= OnWordChanged;
        }
        
        private void OnWordChanged(object sender, WordChangedArgs e)
        {
            var word = e.Word;
            if (string.IsNullOrEmpty(word))
            {
                // An empty word sets the score to 0, which clears and hides the display.
                Score = 0;
            }
            else
            {
                var locale = _localizationService.GetUserDictionary();
                // Example: letters scoring 2, 3 and 1 sum to 6, which is shown as "12" when the
                // factor is 2.
                var score = word.Sum(c => _charScoreProvider.GetScore(locale, c));
                // Taken from the timer's current part, which a restore can reach with no part change.
                _scoreFactor = _gameController.LastSelectedArena.DisableRoundPart ? 1 : _gameTimer.Part.GetScoreMulFactor();
                Score = score;
            }
        }

        private void OnTimePartChanged(object sender, TimerPartChangedArgs args)
        {
            if (!_gameController.LastSelectedArena.DisableRoundPart)
            {
                _scoreFactor = args.ScoreFactor;
                // Assigning the stored raw sum again redraws the text with the new factor without
                // recounting letter scores.
                Score  = this._score;
            }
            else
            {
                // With round parts off, the factor is set to 1 and the text is not redrawn here.
                _scoreFactor = 1;
            }
        }

        private int Score
        {
            set
            {
                _score = value;
                // A zero or negative sum hides the display. A positive sum shows the sum times the
                // factor.
                if (_score > 0)
                {
                    _text.text = string.Format("{0:D}", _score * _scoreFactor);
                    _animationHelper.Show();
                }
                else
                {
                    _text.text = "";
                    _animationHelper.Hide();
                }
            }
        }
    }
}
