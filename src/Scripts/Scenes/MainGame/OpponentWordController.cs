/*
 * Shows one opponent's submitted word as a row of letter slots and can reveal some of them. When
 * the game event handler reports a score change for the player whose id equals PlayerId, the
 * word's letters are put in the Shown state and any extra slots are hidden. When the show-words
 * power-up fires, Open reveals up to three random shown letters, once per word. ShowHiddenWord
 * clears the opened flag, so each new word can be opened again. Subscriptions made at injection
 * are removed in OnDestroy.
 */
using System.Linq;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Network.DataProviders.PowerupsProviders;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame
{
    public class OpponentWordController: MonoBehaviour
    {
        #region Serialized fields
        public float Delay = 0.2f;
        public OpponentCharController[] Chars;
        #endregion

        #region Fields
        private string _word;
        private IGameEventHandler _gameEventHandler;
        private IShowOpponentWordProvider _wordProvider;
        #endregion
        #region Properties
        private bool IsOpened { get; set; }
        private bool IsShown { get; set; }
        public string PlayerId { get; set; }
        #endregion

        [Inject]
        private void Init(IGameEventHandler gameEventHandler, IShowOpponentWordProvider wordProvider)
        {
            _wordProvider = wordProvider;
            _gameEventHandler = gameEventHandler;
            _gameEventHandler.PlayerScoreChanged += OnPlayerScoreChanged;
            _wordProvider.ShowWordsActivated += OnShowWordsActivated;
        }

        private void OnShowWordsActivated(object sender, ShowWordsActivatedArgs showWordsActivatedArgs)
        {
            Open();
        }

        private void OnDestroy()
        {
            if (_gameEventHandler != null)
            {
                _gameEventHandler.PlayerScoreChanged -= OnPlayerScoreChanged;
                _gameEventHandler = null;
            }

            if (_wordProvider != null)
            {
                _wordProvider.ShowWordsActivated -= OnShowWordsActivated;
                _wordProvider = null;
            }
        }

        private void OnPlayerScoreChanged(object sender, PlayerScoreChangedArgs playerScoreChangedArgs)
        {
            // Ordinal comparison; a null PlayerId matches only a null submitted id.
            if (string.CompareOrdinal(PlayerId, playerScoreChangedArgs.SubmitedWord.PlayerId) != 0)
                return;

            ShowHiddenWord(playerScoreChangedArgs.SubmitedWord.Word);
        }

        public bool CanBeOpened
        {
            get { return IsShown && !IsOpened; }
        }
      

        /// <summary>
        /// Hides the slots but keeps IsShown and _word, so a later Open still passes CanBeOpened,
        /// finds no Shown slot, reveals nothing, and uses up the open.
        /// </summary>
        public void Clear()
        {
            foreach (var ch in Chars)
            {
                ch.State = OpponentCharController.CharState.Hidden;
            }
        }

        public void Open()
        {
            if (!CanBeOpened)
                return;

            IsOpened = true;
            // Half the word length rounded down, capped at 3: five letters open 2, eight open 3,
            // one opens none.
            var charsToOpen = Mathf.Min(3, Mathf.FloorToInt(_word.Length / 2f));
            for (var i = 0; i < charsToOpen; i++)
            {
                // Each pass picks a random slot that is still Shown, so no slot is opened twice;
                // when none remain, the pass does nothing.
                var charToOpen = Chars.Where(c => c.State == OpponentCharController.CharState.Shown).
                    OrderBy(c=>Random.value).
                    FirstOrDefault();
                if (charToOpen != null)
                {
                    charToOpen.State = OpponentCharController.CharState.Opened;
                }
                
            }
        }

        public void ShowHiddenWord(string word)
        {
            IsOpened = false;
            IsShown = true;
            _word = word;
            // Letters beyond the number of slots are not displayed, and a null word throws at the
            // length check.
            for (var i = 0; i < Chars.Length; i++)
            {
                var ch = Chars[i];
                if (i < word.Length)
                {
                    ch.Char = word[i];
                    ch.State = OpponentCharController.CharState.Shown;
                }
                else
                {
                    ch.State = OpponentCharController.CharState.Hidden;
                }
            }
            
        }
        
        
        
    }
}
