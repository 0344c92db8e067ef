/*
 * Drives the character tile controllers by hand. On start it fills the character set and the word
 * slots from Word. Its public methods show a ghost copy of the first word tile or apply a chosen
 * state to a character controller.
 */
using System.Linq;
using Assets.Scripts.Scenes.MainGame;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scenes.Test
{
    class CharButtonTest : MonoBehaviour
    {
        [SerializeField]
        private CharState _charState;

        [SerializeField]
        private CharController _charController;

        [SerializeField]
        private CharSetController _charSetController;

        [SerializeField]
        private WordController _wordController;

        [SerializeField]
        private GhostChar _ghostChar;

        [SerializeField]
        private GhostAnimationBase _animation;

        public string Word;

        [SerializeField]
        private RectTransform ghostKeeper;

        void Start()
        {
            // Word must be set before Start, because a null Word throws here. The word's length
            // sets the number of word slots.
            _charSetController.Init(Word.ToCharArray(), 3);
            _wordController.Init(Word.Length);
        }

        public void MakeGhost()
        {
            // First throws if the word controller holds no characters.
            var firstChar = _wordController.Chars.First();
            _ghostChar.Show(firstChar.CharText.text, firstChar.CharText.color, firstChar.gameObject.GetComponent<RectTransform>().sizeDelta, firstChar.gameObject.transform.position, firstChar.CharText.rectTransform.sizeDelta, firstChar.TileSprite);
        }

        public void ToCurrentState()
        {
            _charController.State = _charState;
        }
    }
}
