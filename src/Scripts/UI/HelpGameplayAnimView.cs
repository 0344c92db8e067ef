/*
 * Animates a help demo of entering a word letter by letter. Its public methods carry the
 * UsedImplicitly mark, so code or assets outside this class call them by name. EnterLetters resets
 * the view and shows the big letters chosen by ENTER_LETTERS_SEQUENCE. Each ClickLetter(n) hides
 * the matching big letter and shows small letter n, and the last click also reveals the enter
 * button. OnDisable and FinishEnterLetters hide what is left.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class HelpGameplayAnimView : MonoBehaviour
    {
        [SerializeField]
        private Animator _tapAnimator;

        [SerializeField]
        private ShowHideAnimationHelper[] _smallLettersAnimHelper;

        [SerializeField]
        private ShowHideAnimationHelper[] _bigLettersAnimHelper;

        [SerializeField]
        private GameObject[] _bigEnterButtonGO;

        /// <summary>
        /// Indices into _bigLettersAnimHelper in click order; ClickLetter's number indexes this
        /// array, so valid values are 0 to 3.
        /// </summary>
        private readonly int[] ENTER_LETTERS_SEQUENCE = {0, 3, 2, 6};

        private void OnDisable()
        {
            foreach (var letter in _smallLettersAnimHelper)
            {
                letter.Hide();
            }
            foreach (var enterButton in _bigEnterButtonGO)
            {
                enterButton.SetActive(false);
            }
        }

        [UsedImplicitly]
        public void StartEnterLetters()
        {
            foreach (var lett in _bigLettersAnimHelper)
            {
                lett.Show();
            }
        }

        [UsedImplicitly]
        public void ClickLetter(int number)
        {
            _tapAnimator.SetTrigger("Show");

            // Example: ClickLetter(1) hides big letter 3 (the sequence entry at 1) and shows small
            // letter 1.
            _bigLettersAnimHelper[ENTER_LETTERS_SEQUENCE[number]].Hide();
            _smallLettersAnimHelper[number].Show();

            // Only the last click, number 3, activates _bigEnterButtonGO[6], so that array needs
            // at least seven entries.
            if (number == ENTER_LETTERS_SEQUENCE.Length - 1)
            {
                _bigEnterButtonGO[ENTER_LETTERS_SEQUENCE[number]].SetActive(true);
            }
        }

        [UsedImplicitly]
        public void EnterLetters()
        {
            _tapAnimator.SetTrigger("Show");
            foreach (var enterButton in _bigEnterButtonGO)
            {
                enterButton.SetActive(false);
            }
            foreach (var letter in _smallLettersAnimHelper)
            {
                letter.Hide();
            }
            // Shows each big letter whose index is in the sequence, here 0, 2, 3 and 6; the rest
            // are left as they were.
            for (int i = 0; i < _bigLettersAnimHelper.Length; i++)
            {
                foreach (var item in ENTER_LETTERS_SEQUENCE)
                {
                    if (item == i)
                    {
                        _bigLettersAnimHelper[i].Show();
                    }
                }
            }
        }

        [UsedImplicitly]
        public void FinishEnterLetters()
        {
            foreach (var letter in _bigLettersAnimHelper)
            {
                letter.Hide();
            }
        }
    }
}
