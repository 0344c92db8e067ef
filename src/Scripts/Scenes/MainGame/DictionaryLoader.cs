/*
 * Loads the word list for the user's chosen dictionary language. Six comma-separated text assets
 * are injected by id. On the first read of Words, the asset matching the localization service's
 * code is split into a list and cached, and the load time is logged. Later reads return the same
 * list even if the language changes, because _words is never cleared here.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Assets.Scripts.Localization;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame
{
    public class DictionaryLoader
    {
        private readonly TextAsset _ru;
        private readonly TextAsset _en;
        private readonly TextAsset _fr;
        private readonly TextAsset _de;
        private readonly TextAsset _es;
        private readonly TextAsset _ptBr;
        private List<string> _words;
        private readonly ILocalizationService _localizationService;

        public DictionaryLoader([Inject(Id = "ru")]TextAsset ru, 
                                [Inject(Id = "en")]TextAsset en,
                                [Inject(Id = "fr")]TextAsset fr,
                                [Inject(Id = "de")]TextAsset de,
                                [Inject(Id = "es")]TextAsset es,
                                [Inject(Id = "pt-BR")]TextAsset ptBr,
                                ILocalizationService localizationService)
        {
            _localizationService = localizationService;
            _ru = ru;
            _en = en;
            _fr = fr;
            _de = de;
            _es = es;
            _ptBr = ptBr;
        }

        public List<string> Words
        {
            get
            {
                LoadDictionary();
                return _words;
            }
        }

        private void LoadDictionary()
        {
            if (_words != null)
            {
                return;
            }

            string currentDictionary = _localizationService.GetUserDictionary();
            Stopwatch st = new Stopwatch();
            st.Start();
            // Split keeps empty entries, so a trailing comma adds an empty word.
            _words = GetCurrentLanguageDictionaryAsset(currentDictionary).text.Split(',').ToList();
            st.Stop();
            // The log includes the word count and load time in milliseconds.
            UnityEngine.Debug.LogFormat("Dictionary '{0}' has been loaded, word count = {1}, load time ms = {2}", currentDictionary, _words.Count, st.Elapsed.TotalMilliseconds);
        }

        private TextAsset GetCurrentLanguageDictionaryAsset(string currentDictionary)
        {
            switch (currentDictionary)
            {
                case "ru":
                    return _ru;
                case "en":
                    return _en;
                case "fr":
                    return _fr;
                case "de":
                    return _de;
                case "es":
                    return _es;
                // The short code "pt" selects the asset injected under "pt-BR".
                case "pt":
                    return _ptBr;
                default:
                    // Any other code, including null, throws instead of falling back to another
                    // language.
                    throw new Exception(string.Format("Dictionary '{0}' not initialized in client", currentDictionary));
            }
        }
    }
}
