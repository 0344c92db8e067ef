/*
 * Manages the row of letter tiles the player types from. Init builds the tiles from a word's
 * letters, shuffles them through the mixer and records the shuffled order in CharSet.
 * OnCharPressed and Back move tiles between Enabled, Empty and Enter as letters go into the word
 * and come back out of it. Enter marks the tile that submits the word, and it appears only once
 * enough tiles are Empty to meet the minimum word length. Injected timer and entered-word events
 * drive staggered score refreshes, letter returns and a full reset after each submission. State
 * changes end by raising CharSetChanged with the current tiles and the bonus tile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Domain;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.Scenes.MainGame.CharMixers;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame
{
    public class CharSetController : MonoBehaviour, ICharPressHandler, ICharInputController
    {
        [SerializeField] private ShowHideAnimationHelper _enableAnimator;
        /// <summary>
        /// Created inline rather than injected, so every instance shuffles with the same mixer.
        /// </summary>
        private readonly IMixer _mixer = new MixerGalmetra();
        [SerializeField] private CharFactory _charFactory;
        [SerializeField] private Transform _parent;
        /// <summary>
        /// Separate from _chars: it joins counts and lookups only when unlocked or in a matching
        /// state, and Cleanup never destroys it.
        /// </summary>
        [SerializeField] private CharController _bonusChar;
        
        /// <summary>
        /// Holds the running stagger animation so that a new timer part can stop it before starting
        /// another.
        /// </summary>
        private Coroutine _updateCharScoreTextCoroutine;
        
        private WordController _wordController;
        private IEnteredWordController _enteredWordController;

        private GameTimer _gameTimer;
        private IGameController _gameController;

        private int _minWordLenght;
        private CharController[] _chars;
        private const float TIME_BETWEEN_UPDATE_CHAR_SCORE = .1f;
        
        public event EventHandler<CharSetChangedArgs> CharSetChanged;

        /// <summary>
        /// After Mix, this holds the shuffled free letters followed by the letters already in the
        /// word, in the same order as the ReturnIndex values. ResetCharSet reads it back tile by
        /// tile.
        /// </summary>
        public char[] CharSet { get; private set; }

        private bool _enabled;

        public bool Enabled
        {
            get { return _enabled; }
            // Logs each change and drives the show/hide animator directly from the new value.
            set
            {
                Debug.LogFormat("Char Set enabled changed to {0}, time = {1}", value, Time.time);
                _enabled = value;
                _enableAnimator.IsShown = _enabled;
            }
        }
        
        public bool IsBonusCharOpened { get { return !_bonusChar.IsLocked; } }

        private string _realWord;

        /// <summary>
        /// Cleanup runs first so tiles from a previous word are destroyed before new ones are
        /// created. The letters are shuffled once here to build the tiles, then Mix shuffles them
        /// again and assigns ReturnIndex values.
        /// </summary>
        public void Init(IEnumerable<char> chars, int minWordLenght)
        {
            Cleanup();
            _realWord = new string(chars.ToArray());
            _minWordLenght = minWordLenght;

            // The argument is enumerated again here, after _realWord has already been built from
            // it.
            char[] mixedChars = _mixer.Mix(chars.ToArray(), _realWord).ToArray();

            CharSet = mixedChars;
            _chars = _charFactory.CreateChars(CharSet, _parent, CharState.Enabled, true, this, _wordController);

            Mix();
            
            OnCharSetChanged();
        }

        /// <summary>
        /// Called by Zenject on injection; the subscriptions made here are released in OnDestroy.
        /// </summary>
        [Inject]
        private void Initializer(WordController wordController, IEnteredWordController enteredWordController,
                                 GameTimer gameTimer,
                                 IGameController gameController)
        {
            _wordController = wordController;
            _enteredWordController = enteredWordController;
            _gameTimer = gameTimer;
            _gameController = gameController;

            _gameTimer.IncreasePartChanged += TimerIncreasePartChangedHandler;
            _gameTimer.DecreasePartChanged += TimerDecreasePartChangedHandler;
            
            _enteredWordController.CharRemoved += EnteredWordControllerOnCharRemoved;
            _enteredWordController.WordEntered += EnteredWordControllerOnWordEntered;
        }

        private void OnDestroy()
        {
            _gameTimer.IncreasePartChanged -= TimerIncreasePartChangedHandler;
            _gameTimer.DecreasePartChanged -= TimerDecreasePartChangedHandler;
            
            _enteredWordController.CharRemoved -= EnteredWordControllerOnCharRemoved;
            _enteredWordController.WordEntered -= EnteredWordControllerOnWordEntered;
        }

        private void TimerIncreasePartChangedHandler(object sender, TimerPartChangedArgs e)
        {
            // Arenas that disable round parts never show per-part scores, so the stagger is
            // skipped entirely.
            if (_gameController.LastSelectedArena.DisableRoundPart)
            {
                return;
            }
            UpdateCharsScore(e.NewPart, false);
        }

        private void TimerDecreasePartChangedHandler(object sender, TimerPartChangedArgs e)
        {
            if (_gameController.LastSelectedArena.DisableRoundPart)
            {
                return;
            }
            UpdateCharsScore(e.NewPart, true);
        }

        /// <summary>
        /// The stagger runs from the bonus tile across the row when time increases, and in the
        /// opposite order when it decreases. Because the bonus tile is inserted at index 0 before
        /// the reverse, it is updated last on a decrease.
        /// </summary>
        private void UpdateCharsScore(RoundPart roundPart, bool isRevers)
        {
            List<CharController> charsController = new List<CharController>(_chars);
            if (IsBonusCharOpened)
            {
                charsController.Insert(0, _bonusChar);
            }
            
            if (isRevers)
            {
                charsController.Reverse();
            }

            // Only one stagger may run at a time; a part change mid-animation restarts from the
            // first tile.
            if (_updateCharScoreTextCoroutine != null)
            {
                StopCoroutine(_updateCharScoreTextCoroutine);
            }

            _updateCharScoreTextCoroutine = StartCoroutine(UpdateCharScoreTextCoroutine(charsController, roundPart));
        }

        /// <summary>
        /// Each non-null tile is updated, then the coroutine waits 0.1 s. With eight tiles, the
        /// last one updates 0.7 s after the first.
        /// </summary>
        private IEnumerator UpdateCharScoreTextCoroutine(IEnumerable<CharController> charsController, RoundPart roundPart)
        {
            foreach (CharController charController in charsController)
            {
                if (charController != null)
                {
                    charController.UpdateVisualScore(roundPart);
                    yield return new WaitForSeconds(TIME_BETWEEN_UPDATE_CHAR_SCORE);
                }
            }
        }

        private void EnteredWordControllerOnWordEntered(object sender, WordEnteredArgs wordEnteredArgs)
        {
            // After a word is submitted, every tile gets its letter back from CharSet.
            ResetCharSet();
        }

        private void EnteredWordControllerOnCharRemoved(object sender, CharRemovedArgs e)
        {
            Back(e);
        }

        /// <summary>
        /// Unlocking makes the bonus tile count toward GetShouldBeEnter and lets it join the score
        /// stagger.
        /// </summary>
        public void ActivateBonusChar(char bonusChar)
        {
            _bonusChar.CurrentChar = bonusChar;
            _bonusChar.IsLocked = false;
            // RoundPart.Null is used when the arena disables round parts, so no per-part score is
            // shown.
            RoundPart roundPart = RoundPart.Null;
            if (!_gameController.LastSelectedArena.DisableRoundPart)
            {
                roundPart = _gameTimer.Part;
            }
            _bonusChar.UpdateVisualScore(roundPart);
        }

        /// <summary>
        /// Destroys only the regular tiles. The event is still raised, carrying a null tile array.
        /// </summary>
        public void Cleanup()
        {
            if (_chars != null)
                foreach (CharController charController in _chars)
                {
                    Destroy(charController.gameObject);
                }
            _chars = null;
            OnCharSetChanged();
        }

        public void SimulateEnter()
        {
            CharController enter = GetEnter();
            if (enter != null)
            {
                enter.OnEnterClick();
            }
        }

        /// <summary>
        /// Each matched tile is removed from the working list, so repeated letters pick different
        /// tiles. A letter with no remaining match goes to the bonus tile.
        /// </summary>
        public void SimulateWordType(string word)
        {
            List<CharController> charsController =  new List<CharController>(_chars);
            foreach (char wordChar in word)
            {
                CharController findedController = charsController.FirstOrDefault(cc => cc.CurrentChar == wordChar)
                ?? _bonusChar;
                
                // OnCharPressed ignores tiles that are not Enabled, so a tile that has already
                // been used does nothing.
                OnCharPressed(findedController);
                charsController.Remove(findedController);
            }
            // Moves the Enter marker so that it ends on the last Empty slot.
            PutEnterOnLastEmpyPosition();
        }
        
        /// <summary>
        /// The swap happens when the Enter tile sits before the last Empty tile. It also happens
        /// when Enter is on the bonus tile, because IndexOf then returns -1. The word controller
        /// swaps the matching return indices so that letters still go back to the right slots.
        /// </summary>
        private void PutEnterOnLastEmpyPosition()
        {
            CharController enter = _chars.FirstOrDefault(c => c.State == CharState.Enter) 
                ?? (_bonusChar.State == CharState.Enter ? _bonusChar : null);
            if (enter == null)
            {
                return;
            }
            CharController empty = _chars.LastOrDefault(c => c.State == CharState.Empty);
            if (empty == null)
            {
                return;
            }
            if (Array.IndexOf(_chars, enter) > Array.IndexOf(_chars, empty))
            {
                return;
            }
            enter.State = CharState.Empty;
            empty.State = CharState.Enter;
            _wordController.SwapReturnIndex(enter.ReturnIndex, empty.ReturnIndex);
        }
        
        /// <summary>
        /// Clears any existing Enter first, then sets the pressed tile to Empty before counting.
        /// With a minimum of 3, the third press counts three empties and that tile becomes Enter,
        /// so the marker always follows the newest letter.
        /// </summary>
        public void OnCharPressed(CharController charController)
        {
            if (charController.State != CharState.Enabled)
            {
                return;
            }
            
            CharController enter = _chars.FirstOrDefault(c => c.State == CharState.Enter)
                ?? (_bonusChar.State == CharState.Enter ? _bonusChar : null);
            // Uses Unity's object truth test, which is false for a missing or destroyed tile.
            if (enter)
            {
                enter.State = CharState.Empty;
            }
            charController.State = CharState.Empty;
            
            if (GetShouldBeEnter())
            {
                charController.State = CharState.Enter;
            }
            _wordController.NotifyCharPressed(charController);
            OnCharSetChanged();
        }

        /// <summary>
        /// Counts Empty tiles plus the bonus tile when it is unlocked and Empty. Tiles in the Enter
        /// state are not counted.
        /// </summary>
        private bool GetShouldBeEnter()
        {
            bool isBonusCharEmpty = !_bonusChar.IsLocked && _bonusChar.State == CharState.Empty;
            return _chars.Count(c => c.State == CharState.Empty) + (isBonusCharEmpty ? 1 : 0) >= _minWordLenght;
        }

        public CharController GetEnter()
        {
            CharController result = _chars.FirstOrDefault(c => c.State == CharState.Enter);
            if (result == null)
            {
                if (_bonusChar.State == CharState.Enter)
                {
                    return _bonusChar;
                }
                else
                {
                    return null;
                }
            }
            return result;
        }

        /// <summary>
        /// Finds the returning tile by the bonus flag or by ReturnIndex. First throws if no regular
        /// tile has that index.
        /// </summary>
        private void Back(CharRemovedArgs args)
        {
            CharController controller =
                args.IsBonusChar 
                    ? _bonusChar 
                    : _chars.First(c => c.ReturnIndex == args.CharSetIndex);

            // Evaluated before the tile is set back to Enabled. A returning tile in the Enter
            // state is not counted, while one in the Empty state still is.
            bool shouldBeEnter = GetShouldBeEnter();
            controller.CurrentChar = args.Value;
            controller.State = CharState.Enabled;
            
            
            if (shouldBeEnter)
            {
                // Only regular tiles are checked and moved here; an Enter on the bonus tile is
                // left as it is.
                if (_chars.All(c => c.State != CharState.Enter))
                {                    
                    (HasSpaceInChars() ? _chars.Last(c => c.State == CharState.Empty) : _chars.First(c => c.State == CharState.Empty)).State = CharState.Enter;
                }
            }
            else
            {
                CharController enter = _chars.FirstOrDefault(c => c.State == CharState.Enter);
                if (enter != null)
                {
                    enter.State = CharState.Empty;
                }
            }
            OnCharSetChanged();
        }
        
        /// <summary>
        /// True when some Empty tile lies before the last Enabled tile, meaning there is a gap in
        /// the row. For example, [Empty, Enabled, Empty] gives true, so Back puts Enter on the last
        /// Empty tile. [Enabled, Enabled, Empty] gives false, so Back uses the first Empty tile.
        /// </summary>
        private bool HasSpaceInChars()
        {
            CharController empty = _chars.FirstOrDefault(c => c.State == CharState.Empty);
            if (empty == null)
            {
                return false;
            }
            CharController enabled = _chars.LastOrDefault(c => c.State == CharState.Enabled);
            if (enabled == null)
            {
                return true;
            }
            List<CharController> chars = _chars.ToList();
            return chars.IndexOf(enabled) > chars.IndexOf(empty);
        }

        public void CheckedMix()
        {
            // Shuffles again until the available letters differ from their old order. The loop
            // stops after one pass when there are fewer than two distinct letters, since those cannot change.
            char[] oldCharSet = _chars.Where(c => c.State == CharState.Enabled).Select(c => c.CurrentChar).ToArray();
            do
            {
               Mix();
               char[] newCharSet =_chars.Where(c => c.State == CharState.Enabled).Select(c => c.CurrentChar).ToArray();
               // Compares the letters position by position against the snapshot taken before
               // shuffling.
               for (int i = 0; i < newCharSet.Length; i++)
               {
                   if (newCharSet[i] != oldCharSet[i])
                   {
                       return;
                   }
               }
            } while (oldCharSet.Distinct().Count() > 1);
        }

        /// <summary>
        /// Shuffles only the Enabled tiles and packs them to the front of the row. Letters are
        /// uppercased here, unlike the first CharSet built in Init.
        /// </summary>
        private void Mix()
        {
            List<char> mixedChars = _mixer.Mix(_chars.Where(c => c.State == CharState.Enabled)
                                                   .Select(c => char.ToUpper(c.CurrentChar)).ToArray(), _realWord.ToUpper());


            // Records whether a word had already reached Enter length, so that Enter can be
            // restored after the packing.
            CharController enter = _chars.FirstOrDefault(c => c.State == CharState.Enter);
                
            // Every tile gets ReturnIndex equal to its position. For example, with 7 tiles and 4
            // free letters, tiles 0–3 get letters, tiles 4–6 become Empty, and tile 4 becomes
            // Enter if an Enter existed.
            for (int i = 0; i < _chars.Length; i++)
            {
                CharController charController = _chars[i];
                charController.ReturnIndex = i;
                if (i < mixedChars.Count)
                {
                    if (charController.State != CharState.Enabled)
                        charController.State = CharState.Enabled;

                    charController.CurrentChar = mixedChars[i];
                }
                else
                {
                    if (charController.State != CharState.Empty)
                        charController.State = CharState.Empty;
                }
                
                if (enter != null && i == mixedChars.Count && charController.State != CharState.Enter)
                {
                    charController.State = CharState.Enter;
                }
            }
            
            // Letters already in the word are given consecutive return indices starting at the
            // first freed slot. That matches their position in CharSet after the append below.
            CharController startFromControler = _chars.FirstOrDefault(c => c.State == CharState.Empty || c.State == CharState.Enter);
            if (startFromControler != null)
            {
                int startFromIndex = _chars.ToList().IndexOf(startFromControler);
                
                foreach (CharController charController in _wordController.Chars.Where(c => c.State == CharState.Enabled))
                {
                    charController.ReturnIndex = startFromIndex++;
                }
            }
            
            if (_wordController.Chars != null)
            {
                char[] enteredWordChars = _wordController.Chars.Where(c => c.State == CharState.Enabled)
                    .Select(c => c.CurrentChar)
                    .ToArray();
                if (enteredWordChars.Length > 0)
                {
                    mixedChars.AddRange(enteredWordChars);
                }
            }
            
            CharSet = mixedChars.ToArray();

            OnCharSetChanged();
        }

        /// <summary>
        /// Assumes CharSet has at least one entry per tile; the bonus tile is set to Enabled, but
        /// its lock is not changed.
        /// </summary>
        public void ResetCharSet()
        {
            int i = 0;
            foreach (CharController charController in _chars)
            {
                charController.CurrentChar = CharSet[i++];
            }
            
            foreach (CharController charController in _chars.Where(c => c.State != CharState.Enabled))
            {
                charController.State = CharState.Enabled;
            }
            if (_bonusChar.State != CharState.Enabled)
            {
                _bonusChar.State = CharState.Enabled;
            }
            OnCharSetChanged();
        }

        protected virtual void OnCharSetChanged()
        {
            // Copying the delegate first keeps the null check and the call on the same subscriber
            // list.
            var handler = CharSetChanged;
            if (handler != null)
            {
                handler(this, new CharSetChangedArgs(_chars, _bonusChar));
            }
        }
    }
}
