/*
 * Holds the row of letter tiles where the player composes a word. NotifyCharPressed adds a letter
 * by filling the first empty tile. ReturnChar removes one by emptying its tile and reporting where
 * the letter came from. CurrentWord reads the filled tiles in order. Most changes raise
 * WordChanged with a visual snapshot, and OnEnterPressed raises WordEntered before clearing the
 * row. Init must run first, since the other calls work on the tiles it creates.
 */
using Assets.Scripts.Domain;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame
{
    public class WordController : MonoBehaviour, ICharPressHandler, IEnterPressHandler, IEnteredWordController
    {
        public event EventHandler<WordChangedArgs> WordChanged;
        public event EventHandler<WordEnteredArgs> WordEntered;
        public event EventHandler<CharRemovedArgs> CharRemoved;

        [SerializeField]
        private CharFactory _charFactory = null;

        [SerializeField]
        private Transform _parent = null;

        private IWordChecker _wordChecker;
        private List<char> _charsToInit;
        private int _totalCharCount;

        public CharController[] Chars { get; private set;}
        
        public Transform LastEnterWordTransform { get; private set; }

        [Inject]
        private void Initializer(IWordChecker wordChecker)
        {
            _wordChecker = wordChecker;
        }

        public void SetBonusPadVisibility(bool isVisible)
        {
            // Acts on the last tile, which Init adds beyond the requested letter count. With an
            // empty row it does nothing.
            var lastChar = Chars.LastOrDefault();
            if (lastChar == null) return;
            lastChar.gameObject.SetActive(isVisible);
        }

        public void Init(int totalChars)
        {
            // Cleanup runs first, which also clears the word checker's accepted-word history.
            // Example: Init(7) creates 8 blank tiles, all Empty.
            Cleanup();
            _totalCharCount = totalChars + 1;
            _charsToInit = new List<char>();
            
            for (int i = 0; i < _totalCharCount; i++)
            {
                _charsToInit.Add(' ');
            }
            Chars = _charFactory.CreateChars(_charsToInit.ToArray(), _parent, CharState.Empty, false, this);
            OnWordChanged(new WordChangedArgs(CurrentWord, CollectVisualState()));
        }

        private VisualCharStateInfo[] CollectVisualState ()
        {
            // After Cleanup, listeners get an empty array rather than null.
            if (Chars == null || Chars.Length == 0)
            {
                return new VisualCharStateInfo[0];
            }
            
            return Chars.Select(c => new VisualCharStateInfo(){
                State = c.State,
                Value = c.CharText.text,
                RectTransformSizeDelta = c.gameObject.GetComponent<RectTransform>().sizeDelta,
                TextColor = c.CharText.color,
                TextRectTransformSizeDelta = c.CharText.rectTransform.sizeDelta,
                TransformPosition = c.transform.position,
                Sprite = c.TileSprite
            }).ToArray();
        }
        
        public void Cleanup()
        {
            if (Chars != null)
            {
                foreach (var charController in Chars)
                {
                    // DestroyImmediate removes the tiles at once rather than at the end of the
                    // frame, so they are gone before Init builds the new row.
                    DestroyImmediate(charController.gameObject);
                }
            }

            Chars = null;
            _wordChecker.Reset();
            OnWordChanged(new WordChangedArgs(CurrentWord, CollectVisualState()));
        }

        void ICharPressHandler.OnCharPressed(CharController charController)
        {
            ReturnChar(charController);
        }

        public void ReturnChar(CharController charController)
        {
            // The tile stays in place but becomes Empty, so CurrentWord skips it: returning A from
            // C,A,T gives "CT". CharRemoved carries the tile's return index, bonus flag and letter
            // so the source can take the letter back.
            charController.State = CharState.Empty;
            OnCharRemoved(new CharRemovedArgs(charController.ReturnIndex, charController.IsBonusChar, charController.CurrentChar));
            OnWordChanged(new WordChangedArgs(CurrentWord, CollectVisualState()));
        }

        public void NotifyCharPressed(CharController charController)
        {
            // Copies the pressed tile's letter, return index and bonus flag into the first Empty
            // tile, so a gap left by ReturnChar is filled first: after C,_,T, adding O gives
            // "COT". When no tile is Empty, the press is ignored.
            var result = Chars.FirstOrDefault(c => c.State == CharState.Empty);
            if (result == null)
            {
                return;
            }

            result.ReturnIndex = charController.ReturnIndex;
            result.CurrentChar = charController.CurrentChar;
            result.State = CharState.Enabled;
            result.IsBonusChar = charController.IsBonusChar;
            OnWordChanged(new WordChangedArgs(CurrentWord, CollectVisualState()));
        }

        public void SwapReturnIndex(int currentReturnIndex, int newReturnIndex)
        {
            // Swaps the return indices of the two Enabled tiles that hold them. If either tile is
            // missing, nothing changes. No WordChanged is raised, because the letters stay where
            // they are.
            var resultCurrent = Chars.FirstOrDefault(c => c.State == CharState.Enabled && c.ReturnIndex == currentReturnIndex);
            var resultNew = Chars.FirstOrDefault(c => c.State == CharState.Enabled && c.ReturnIndex == newReturnIndex);
            if (resultCurrent == null || resultNew == null)
            {
                return;
            }

            var temp = resultCurrent.ReturnIndex;
            resultCurrent.ReturnIndex = resultNew.ReturnIndex;
            resultNew.ReturnIndex = temp;
        }
        
        public void Reset()
        {
            int ctr = 0;
            // Empties every tile and renumbers the return indices by position, from 0 to length
            // minus one.
            foreach (var charController in Chars)
            {
                charController.State = CharState.Empty;
                charController.ReturnIndex = ctr++;
            }
            OnWordChanged(new WordChangedArgs(CurrentWord, CollectVisualState()));
        }

        public string CurrentWord
        {
            get
            {
                if (Chars == null)
                {
                    return string.Empty;
                }
                
                // Only Enabled tiles count, in array order. No tiles, or no filled tiles, give an
                // empty string.
                var word = Chars.Where(c => c.State == CharState.Enabled).Select(c => c.CurrentChar).ToArray();
                if (word.Length == 0)
                {
                    return string.Empty;
                }
            
                return new string(word);
            }
        }

        public void OnEnterPressed(CharController charController)
        {
            // WordEntered is raised before Reset, because Reset empties the tiles and CurrentWord
            // would then be empty.
            LastEnterWordTransform = charController.transform;
            OnWordEntered(new WordEnteredArgs(CurrentWord));
            Reset();
        }

        protected virtual void OnWordChanged(WordChangedArgs e)
        {
            EventHandler<WordChangedArgs> handler = WordChanged;
            handler?.Invoke(this, e);
        }
        
        protected virtual void OnWordEntered(WordEnteredArgs e)
        {
            EventHandler<WordEnteredArgs> handler = WordEntered;
            handler?.Invoke(this, e);
        }

        protected virtual void OnCharRemoved(CharRemovedArgs e)
        {
            EventHandler<CharRemovedArgs> handler = CharRemoved;
            handler?.Invoke(this, e);
        }
    }
}
