/*
 * Returns a word's points by looking up its length in the table passed to the constructor, which
 * is held by reference.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Scenes.MainGame
{
    /// <summary>
    /// Обработчик очков интеллекта
    /// </summary>
    public class IntelligenceScore 
    {
        #region Fields
        private readonly Dictionary<int, int> _scoreByWordLenght;
        #endregion

        #region Constructors
        public IntelligenceScore(Dictionary<int,int> scoreTable)
        {
            _scoreByWordLenght = scoreTable;
        }
        #endregion

        #region Methods: Public

        /// <summary>
        /// Получить количество очков за слово
        /// </summary>
        /// <returns>Количество очков</returns>
        public int GetScore(string word)
        {
            // A length missing from the table throws KeyNotFoundException, and a null word throws
            // before the lookup.
            return _scoreByWordLenght[word.Length];
        }
        #endregion
    }
}
