/*
 * Fills a row of letter views with a localized word and shows its score. Show translates
 * _textTerm, then gives each view one character and that character's score from ICharScoreProvider
 * for the user's dictionary. It sums the scores and shows the total times _scoreMultiplier. Start
 * runs Show once, and it can be called again later.
 */
using Assets.Scripts.Scenes.MainGame;
using Assets.Scripts.Localization;
using TMPro;
using UnityEngine;
using Zenject;
using I2.Loc;

namespace Assets.Scripts.UI
{
    public class HelpWordView : MonoBehaviour
    {
        [SerializeField]
        private string _textTerm;

        [SerializeField]
        private int _scoreMultiplier;

        [SerializeField]
        private TextMeshProUGUI _scoreText;

        [SerializeField]
        private HelpLetterView[] _helpLetterView;

        private const string SPACE_SYMBOL = "_";

        private ICharScoreProvider _charScoreProvider;
        private ILocalizationService _localizationService;
        [Inject]
        private void Init(ICharScoreProvider charScoreProvider, ILocalizationService localizationService)
        {
            _charScoreProvider = charScoreProvider;
            _localizationService = localizationService;
        }

        private void Start()
        {
            Show();
        }

        public void Show()
        {
            string currentWord = LocalizationManager.GetTranslation(_textTerm);
            int totalScore = 0;
            for (int i = 0; i < _helpLetterView.Length; i++)
            {
                var letterView = _helpLetterView[i];
                // Indexing by view position means the translation must be at least as long as
                // _helpLetterView, or currentWord[i] throws IndexOutOfRangeException.
                string letter = currentWord[i].ToString();
                // The "_" symbol gives a blank tile, because a null letter hides the icon and
                // points.
                letterView.Letter = letter == SPACE_SYMBOL ? null : letter;
                // The score is looked up for the raw character, "_" included. Example: scores 1, 3
                // and 1 with a multiplier of 2 show 10.
                int score = _charScoreProvider.GetScore(_localizationService.GetUserDictionary(), currentWord[i]);
                letterView.Points = score;
                totalScore += score;
            }

            if (_scoreText != null)
            {
                _scoreText.text = (totalScore * _scoreMultiplier).ToString();
            }
        }
    }
}
