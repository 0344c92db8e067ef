/*
 * Keeps a running total of intellect points for the words the checker accepts and shows it as "+N"
 * with a show animation. InitValues sets the total back to zero.
 */
using TMPro;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame
{
    public class UserIntellectUpdater: MonoBehaviour
    {
        [SerializeField] 
        private TextMeshProUGUI _current;
        
        [SerializeField] 
        private ShowHideAnimationHelper _animationHelper; 
        
        private IWordChecker _wordChecker;
        private IIntellectEvaluator _intellectEvaluator;
        private int _score;
        
        [Inject]
        private void Init(IWordChecker wordChecker, IIntellectEvaluator intellectEvaluator)
        {
            _wordChecker = wordChecker;
            _wordChecker.Correct += OnCorrectWord;
            _intellectEvaluator = intellectEvaluator;
        }
        
        private void OnDestroy()
        {
            _wordChecker.Correct -= OnCorrectWord;
        }

        private void OnCorrectWord(object sender, WordEnteredArgs e)
        {
            int wordIntellect = _intellectEvaluator.GetValue(e.Word);
            Debug.LogFormat("Updating intellect: {0} {1}", e.Word, wordIntellect);
            // The total builds up across words: words worth 3 and then 5 display "+3" and then
            // "+8".
            _score += wordIntellect;
            _current.text = string.Format("+{0}", _score);
            _animationHelper.Show();
        }

        /// <summary>
        /// Resets the count and the text to "+0" but does not hide the animation.
        /// </summary>
        public void InitValues()
        {
            _score = 0;
            _current.text = string.Format("+{0}", _score);
        }
    }
}
