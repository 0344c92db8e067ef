/*
 * Returns the dictionary words that can be spelled from the given letters, using each letter no
 * more often than it appears. The letters are upper-cased, but dictionary words are compared as
 * they are, character by character.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Scenes.MainGame
{
    public class WordsFromWord
    {
        public IEnumerable<string> Generate(IEnumerable<string> dictionary, string wordChars)
        {
            var resultWords = new List<string>();
            var tempWord = new List<char>();
            wordChars = wordChars.ToUpper();
            foreach (var word in dictionary)
            {
                tempWord.Clear();
                tempWord.AddRange(wordChars);
                var wordIsCorrect = true;
                foreach (var c in word)
                {
                    if (!tempWord.Contains(c))
                    {
                        wordIsCorrect = false;
                        break;
                    }
                    // Removing the matched letter uses it up: with letters "TEA", "EAT" passes but
                    // "TEE" fails on its second E.
                    tempWord.Remove(c);
                }

                if (wordIsCorrect)
                {
                    resultWords.Add(word);
                }
            }

            return resultWords;
        }
    }
}
