using System;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Scenes.MainGame
{
    /// <summary>
    /// The private table's code cells, WordController's twin for DigitsController's pad: a pressed digit fills the
    /// first empty cell, a tap on a filled cell gives its digit back, and the enter key submits the code and empties
    /// the cells.
    /// </summary>
    public class TableNumberController : MonoBehaviour, ICharPressHandler, IEnterPressHandler
    {
        public event EventHandler<WordEnteredArgs> WordEntered;
        public event EventHandler<CharRemovedArgs> CharRemoved;

        [SerializeField] private CharFactory _charFactory;
        [SerializeField] private Transform _parent;

        private CharController[] _chars;

        private string CurrentCode
        {
            get { return new string(_chars.Where(c => c.State == CharState.Enabled).Select(c => c.CurrentChar).ToArray()); }
        }

        /// <summary>
        /// Replaces any earlier cells with width empty ones.
        /// </summary>
        public void Init(int width)
        {
            if (_chars != null)
            {
                foreach (CharController charController in _chars)
                {
                    DestroyImmediate(charController.gameObject);
                }
            }
            _chars = _charFactory.CreateChars(Enumerable.Repeat(' ', width).ToArray(), _parent, CharState.Empty, false, this);
        }

        /// <summary>
        /// When every cell is full the press is ignored.
        /// </summary>
        public void NotifyCharPressed(CharController charController)
        {
            CharController empty = _chars.FirstOrDefault(c => c.State == CharState.Empty);
            if (empty == null)
            {
                return;
            }
            empty.ReturnIndex = charController.ReturnIndex;
            empty.CurrentChar = charController.CurrentChar;
            empty.State = CharState.Enabled;
        }

        void ICharPressHandler.OnCharPressed(CharController charController)
        {
            charController.State = CharState.Empty;
            OnCharRemoved(new CharRemovedArgs(charController.ReturnIndex, false, charController.CurrentChar));
        }

        public void OnEnterPressed(CharController charController)
        {
            OnWordEntered(new WordEnteredArgs(CurrentCode));
            int index = 0;
            foreach (CharController cell in _chars)
            {
                cell.State = CharState.Empty;
                cell.ReturnIndex = index++;
            }
        }

        protected virtual void OnWordEntered(WordEnteredArgs e)
        {
            WordEntered?.Invoke(this, e);
        }

        protected virtual void OnCharRemoved(CharRemovedArgs e)
        {
            CharRemoved?.Invoke(this, e);
        }
    }
}
