/*
 * Looks words up by upper-casing them and binary searching the loader's list with ordinal
 * comparison. The search finds words only if that list is upper case and sorted ordinally.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Assets.Scripts.Scenes.MainGame
{
    public class WordDictionary
    {
        public List<string> Dictionary => _words;

        public WordDictionary(DictionaryLoader dictionaryLoader)
        {
            _words = dictionaryLoader.Words;
        }
        
        public bool Contains(string word)
        {
            var sw = new Stopwatch();
            sw.Start();
            int res = _words.BinarySearch(word.ToUpper(), StringComparer.Ordinal);
            sw.Stop();
            UnityEngine.Debug.LogFormat("Word search finished, res ={0}, time ms = {1}", res, sw.Elapsed.TotalMilliseconds);
            return res >= 0;
        }

        /// <summary>
        /// The list is static, so every WordDictionary shares it and each new instance replaces it.
        /// </summary>
        private static List<string> _words;
    }
}
