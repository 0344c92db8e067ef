/*
 * Lets a tester check one word, typed into the inspector, against the injected word checker and
 * log whether it is accepted.
 */
using Assets.Scripts.Scenes.MainGame;
using UnityEngine;
using Zenject;

namespace Assets.Scenes.Test
{
    public class HelpBonusTest : MonoBehaviour
    {
        private IWordChecker _wordChecker;
        /// <summary>
        /// Read on every press, so edits in the inspector take effect on the next click.
        /// </summary>
        [SerializeField] private string _wordToCheck;
        
        [Inject]
        private void Init(IWordChecker wordChecker)
        {
            _wordChecker = wordChecker;
        }

        void OnGUI()
        {
            if (GUILayout.Button($"Check word '{_wordToCheck}'"))
            {
                bool isWordCorrect =  _wordChecker.Check(_wordToCheck);
                Debug.LogFormat("RESULT FOR WORD = {0} IS {1}", _wordToCheck, isWordCorrect);
            }
        }
    }
}
