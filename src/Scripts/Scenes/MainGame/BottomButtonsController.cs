/*
 * Shows either the reset button or the mix button beneath the entered word, never both, and wires
 * their clicks. Init, called by Zenject, binds reset to clearing both the word and the character
 * set, binds mix to the character controller, and listens for word changes. OnDestroy undoes each
 * hookup.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame
{
    public class BottomButtonsController : MonoBehaviour
    {
        [SerializeField]
        private Button _resetButton;

        [SerializeField]
        private Button _mixButton;

        private IEnteredWordController _wordController;

        private ICharInputController _charSetController;

        [Inject]
        private void Init(IEnteredWordController wordController,
                          ICharInputController charSetController)
        {
            _wordController = wordController;
            _charSetController = charSetController;
            _wordController.WordChanged += OnWordChanged;

            // Listeners run in the order added, so the word is cleared before the character set is
            // reset.
            _resetButton.onClick.AddListener(_wordController.Reset);
            _resetButton.onClick.AddListener(_charSetController.ResetCharSet);

            _mixButton.onClick.AddListener(_charSetController.CheckedMix);
        }

        private void OnDestroy()
        {
            _wordController.WordChanged -= OnWordChanged;

            _resetButton.onClick.RemoveListener(_wordController.Reset);
            _resetButton.onClick.RemoveListener(_charSetController.ResetCharSet);

            _mixButton.onClick.RemoveListener(_charSetController.CheckedMix);
        }

        /// <summary>
        /// A word of length 0 shows mix and hides reset; any longer word shows reset and hides mix.
        /// </summary>
        private void OnWordChanged(object sender, WordChangedArgs args)
        {
            _resetButton.gameObject.SetActive(args.Word.Length > 0);
            _mixButton.gameObject.SetActive(args.Word.Length == 0);
        }
    }
}
