/*
 * Plays sounds for the word checker's results. Correct words get one of two sounds, and incorrect
 * or repeated words share the incorrect sound. The handlers are attached at injection and removed
 * in OnDestroy.
 */
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame
{
    public class WordCheckerSfx : MonoBehaviour
    {
        [SerializeField]
        private AudioSource _correctSimpleWordSfx = null;
        
        [SerializeField]
        private AudioSource _correctMainWordSfx = null;
        
        [SerializeField]
        private AudioSource _incorrectSfx = null;
        
        private IWordChecker _wordChecker;
        
        [Inject]
        private void Init(IWordChecker wordChecker)
        {
            _wordChecker = wordChecker;
            _wordChecker.Incorrect += WordCheckerOnIncorrect;
            _wordChecker.Correct += WordCheckerOnCorrect;
            _wordChecker.AlreadyExists += WordCheckerOnIncorrect;
        }

        private void OnDestroy()
        {
            _wordChecker.Incorrect -= WordCheckerOnIncorrect;
            _wordChecker.Correct -= WordCheckerOnCorrect;
            _wordChecker.AlreadyExists -= WordCheckerOnIncorrect;
        }

        private void WordCheckerOnCorrect(object sender, WordEnteredArgs wordEnteredArgs)
        {
            // A seven-letter word such as "PLANETS" plays the main-word sound. Any other length,
            // like "PLAN", plays the simple-word sound.
            PlaySfx(wordEnteredArgs.Word.Length == 7 ? _correctMainWordSfx : _correctSimpleWordSfx);
        }

        private void WordCheckerOnIncorrect(object sender, WordEnteredArgs wordEnteredArgs)
        {
            PlaySfx(_incorrectSfx);
        }

        private void PlaySfx(AudioSource sfx)
        {
            // An audio source that is not assigned is skipped, so an empty sound slot stays silent
            // instead of throwing.
            if (sfx != null)
            {
                sfx.Play();
            }
        }
    }
}
