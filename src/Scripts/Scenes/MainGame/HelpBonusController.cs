/*
 * Picks hint words from two lists that Init loads: one usable before a bonus character is opened
 * and a wider one used after. Hints come only from words of 3 to 5 characters, taken in random
 * order. Each word given as a hint is removed from both lists so it is not offered twice. Words
 * the player enters correctly are removed the same way, through the word checker's Correct event.
 * Cleanup empties both lists, and Dispose drops the event subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Scenes.MainGame
{
    /// <summary>
    /// Контроллер получения подсказок
    /// </summary>
    public class HelpBonusController : IDisposable
    {
        #region Fields
        /// <summary>
        /// Not readonly because Dispose nulls it after unsubscribing, which makes a second Dispose
        /// do nothing.
        /// </summary>
        private IWordChecker _wordChecker;

        private readonly List<string> _wordsToHelpWithoutBonusChar = new List<string>();

        private readonly List<string> _wordsAll = new List<string>();
        #endregion
        #region Constructors
        public HelpBonusController(IWordChecker wordChecker)
        {
            _wordChecker = wordChecker;
            _wordChecker.Correct += OnCorrectWordEntered;
        }
        #endregion

        #region Event Handlers
        private void OnCorrectWordEntered(object sender, WordEnteredArgs e)
        {
            RemoveHelpWord(e.Word);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Последнее слово, для которого будет открыта подсказка
        /// </summary>
        public string LastHelpWord { get; private set; }
        #endregion

        #region Methods: Public

        /// <summary>
        /// Проверка на возможность использования подсказки
        /// </summary>
        public bool CanHelp(bool bonusCharOpened)
        {
            if (!bonusCharOpened)
            {
                // Only words of 3 to 5 characters count, so a list holding just "ab" and "abcdef"
                // yields false.
                return _wordsToHelpWithoutBonusChar.Count(x => x.Length>=3 && x.Length<=5)>0;
            }

            return _wordsAll.Count(x => x.Length >= 3 && x.Length <= 5) > 0;    
        }

        /// <summary>
        /// Инициализация помощника словами 
        /// </summary>
        /// <param name="wordsToHelpWithoutBonusChar">Список слов, для которых доступны подсказки без раскрытия бонусных букв</param>
        /// <param name="wordsToHelpWithAndWihoutBonusChar">Список слов, для которых доступны подсказки как без раскрытия бонусных тус, так и с</param>
        public void Init(IEnumerable<string> wordsToHelpWithoutBonusChar, IEnumerable<string> wordsToHelpWithAndWihoutBonusChar)
        {
            // Replaces the previous contents rather than appending; duplicate words in the input
            // are kept as separate entries.
            _wordsToHelpWithoutBonusChar.Clear();
            _wordsToHelpWithoutBonusChar.AddRange(wordsToHelpWithoutBonusChar);


            _wordsAll.Clear();
            _wordsAll.AddRange(wordsToHelpWithAndWihoutBonusChar);

        }

        
        /// <summary>
        /// Получить слово-подсказку
        /// </summary>
        /// <param name="useBonusChar">Использовано раскрытие слова</param>
        /// <returns>Слово-подсказка</returns>
        public string GetHelp(bool useBonusChar)
        {
            // The same flag chooses both this check and the list below, so an empty string is
            // returned exactly when that list has no 3 to 5 character word.
            if(!CanHelp(useBonusChar))
            {
                return string.Empty;
            }

            // Sorting by a fresh random key per element shuffles the list; since CanHelp passed,
            // the length filter always finds a word here.
            var word = (useBonusChar 
                    ? _wordsAll 
                    : _wordsToHelpWithoutBonusChar).
                OrderBy(x=>UnityEngine.Random.value).
                FirstOrDefault(x => x.Length >= 3 && x.Length<=5);

            if (!string.IsNullOrEmpty(word))
            {              
                RemoveHelpWord(word);
            }

            // Reached only when a hint was found, because the early return skips it, so after an
            // empty result this still holds the previous hint.
            LastHelpWord = word;

            return word;
        }

        /// <summary>
        /// Удаляет слово из возможных подсказок
        /// </summary>       
        private void RemoveHelpWord(string word)
        {
            // List.Remove drops only the first match, so a word loaded twice stays available once
            // more.
            if (_wordsToHelpWithoutBonusChar.Contains(word))
            {
                _wordsToHelpWithoutBonusChar.Remove(word);
            }

            if (_wordsAll.Contains(word))
            {
                _wordsAll.Remove(word);
            }
            
        }

        /// <summary>
        /// Очистка списка слов-подсказок
        /// </summary>
        public void Cleanup()
        {
            _wordsToHelpWithoutBonusChar.Clear();
            _wordsAll.Clear();
        }
        #endregion

        #region Methods: IDisposable

        public void Dispose()
        {
            if (_wordChecker != null)
            {
                _wordChecker.Correct -= OnCorrectWordEntered;
                _wordChecker = null;
            }
        }
        #endregion
    }
}
