/*
 * Looks up a word's definition on Wiktionary through a chain of coroutines run on the
 * AsyncProcessor. A prefix search runs first. No titles ends in an error, exactly one title goes
 * straight to the article query, and several titles trigger a full search whose returned title is
 * queried instead. The article extract is parsed by a parser chosen for the language. The outcome
 * is raised through WordDefinitionReceived, with either the definition or an exception, and
 * Locale, Word and Definition hold the state of the latest lookup.
 */
using System;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.Networking;
using Wiktionary;

namespace Assets.Scripts.Network.DataProviders
{
    public class WordDefinitionProvider : IWordDefinitionProvider
    {
        public event EventHandler<WordDefinitionReceivedArgs> WordDefinitionReceived;

        public string Locale { get; private set; }
        public string Word { get; private set; }
        public WiktionaryEntry Definition { get; private set; }

        private readonly AsyncProcessor _asyncProcessor;

        public WordDefinitionProvider(AsyncProcessor asyncProcessor)
        {
            _asyncProcessor = asyncProcessor;
        }

        public void LoadWordDefinition(string locale, string word)
        {
            // Both strings are lower-cased with the current culture before use. Definition is
            // cleared, so it stays null until a result arrives.
            Locale = locale.ToLower();
            Word = word.ToLower();
            Definition = null;
            ExecuteQuery(Locale, Word);
        }

        private void ExecuteQuery(string lang, string word)
        {
            // A new client is created per lookup, and the same instance is passed along each step
            // of the chain.
            var client = new WiktionaryClient();
            RunPrefixSearch(client, lang, word);
        }

        private void RunPrefixSearch(WiktionaryClient client, string lang, string word)
        {
            _asyncProcessor.StartCoroutine(client.PrefixSearch(lang, word, (prefixSearchError, titles) =>
            {
                if (string.IsNullOrEmpty(prefixSearchError))
                {
                    // Example: if the prefix search returns one title, that title is queried
                    // without a full search, even when it differs from the word.
                    if (titles.Count == 0)
                    {
                        HandleError("ARTICLE NOT FOUND!");
                    }
                    else if (titles.Count == 1)
                    {
                        RunQuery(client, lang, titles[0]);
                    }
                    else
                    {
                        RunSearch(client, lang, word);
                    }
                }
                else
                {
                    HandleError(prefixSearchError);
                }
            }));
        }

        private void RunSearch(WiktionaryClient client, string lang, string word)
        {
            _asyncProcessor.StartCoroutine(client.Search(lang, word, (searchError, title) =>
            {
                if (string.IsNullOrEmpty(searchError))
                {
                    // An empty title with no error means the search found nothing; it is reported
                    // the same way as an empty prefix search.
                    if (string.IsNullOrEmpty(title))
                    {
                        HandleError("ARTICLE NOT FOUND!");
                    }
                    else
                    {
                        RunQuery(client, lang, title);
                    }
                }
                else
                {
                    HandleError(searchError);
                }
            }));
        }

        private void RunQuery(WiktionaryClient client, string lang, string title)
        {
            _asyncProcessor.StartCoroutine(client.Query(lang, title, (extractError, extract) =>
            {
                if (string.IsNullOrEmpty(extractError))
                {
                    // Parsing failures are caught here, so they reach listeners as an error event
                    // instead of escaping the coroutine callback.
                    try
                    {
                        WiktionaryEntry entry = ProcessJson(lang, extract);
                        HandleResult(entry);
                    }
                    catch (Exception ex)
                    {
                        HandleError(ex);
                    }
                }
                else
                {
                    HandleError(extractError);
                }
            }));
        }

        /// <summary>
        /// Public, so code outside the chain can also set Definition and raise the event.
        /// </summary>
        public void HandleResult(WiktionaryEntry entry)
        {
            Definition = entry;
            var args = new WordDefinitionReceivedArgs(Locale, Word, Definition);
            OnWordDefinitionReceived(args);
        }

        private void HandleError(string error)
        {
            Debug.LogError(error);
            // String errors are wrapped in an Exception, so listeners handle both kinds of failure
            // through the same property.
            OnWordDefinitionReceived(new WordDefinitionReceivedArgs(new Exception(error)));
        }

        private void HandleError(Exception exception)
        {
            Debug.LogError(exception);
            OnWordDefinitionReceived(new WordDefinitionReceivedArgs(exception));
        }

        private WiktionaryEntry ProcessJson(string lang, WiktionaryExtract extract)
        {
            // The parser is chosen by language code. Exceptions from creating the parser or from
            // parsing are caught in RunQuery.
            var parser = WiktionaryParserFactory.CreateParser(lang);
            return parser.Parse(extract);
        }

        protected virtual void OnWordDefinitionReceived(WordDefinitionReceivedArgs args)
        {
            EventHandler<WordDefinitionReceivedArgs> handler = WordDefinitionReceived;
            if (handler != null) handler(this, args);
        }
    }
}
