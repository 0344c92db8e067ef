/*
 * Checks submitted words against the dictionary and remembers the words accepted since the last
 * Reset, ignoring case. Each Check raises exactly one of Correct, Incorrect or AlreadyExists. It
 * returns false only when a known word is entered again.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Scenes.MainGame
{
    public class WordChecker : IWordChecker
    {
        public event EventHandler<WordEnteredArgs> Correct;
        public event EventHandler<WordEnteredArgs> Incorrect;
        public event EventHandler<WordEnteredArgs> AlreadyExists;

        private readonly WordDictionary _wordDictionary;
        /// <summary>
        /// Case is ignored, so "cat" and "CAT" count as the same entered word. This matches the
        /// dictionary lookup, which upper-cases the word.
        /// </summary>
        private readonly HashSet<string> _enteredWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public WordChecker(WordDictionary wordDictionary)
        {
            _wordDictionary = wordDictionary;
        }
        
        public void Reset()
        {
            _enteredWords.Clear();
        }

        public bool Check(string word)
        {
            bool isCorrect = _wordDictionary.Contains(word);
            bool isNew = !_enteredWords.Contains(word);
            // Example: the first "cat" is known and new, so it is recorded and raises Correct. A
            // later "Cat" raises AlreadyExists and returns false.
            if (isCorrect)
            {
                if (!isNew)
                {
                    UnityEngine.Debug.LogFormat("Word '{0}' already exists", word);
                    OnAlreadyExists(new WordEnteredArgs(word));
                    return false;
                }

                UnityEngine.Debug.LogFormat("Detected new word '{0}'", word);
                _enteredWords.Add(word);
                OnCorrect(new WordEnteredArgs(word));
                return true;
            }
            // Unknown words are not recorded, and Check still returns true for them.
            UnityEngine.Debug.LogFormat("Unknown word '{0}'", word);
            OnIncorrect(new WordEnteredArgs(word));
            return true;
        }

        protected virtual void OnCorrect(WordEnteredArgs e)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invoke.
            EventHandler<WordEnteredArgs> handler = Correct;
            handler?.Invoke(this, e);
        }

        protected virtual void OnIncorrect(WordEnteredArgs e)
        {
            EventHandler<WordEnteredArgs> handler = Incorrect;
            handler?.Invoke(this, e);
        }

        protected virtual void OnAlreadyExists(WordEnteredArgs e)
        {
            EventHandler<WordEnteredArgs> handler = AlreadyExists;
            handler?.Invoke(this, e);
        }
    }
}
