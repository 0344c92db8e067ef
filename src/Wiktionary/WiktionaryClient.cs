/*
 * Fetches raw MediaWiki API responses from Wiktionary as Unity coroutines and defines the entry
 * model that parsers fill. Search, PrefixSearch and Query each build a URL from a format template
 * and await a UnityWebRequest. Each then passes a callback either the error text with a null
 * value, or null with the decoded result. Query hands back an unparsed WiktionaryExtract, which a
 * language-specific IWiktionaryParser turns into a WiktionaryEntry.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.Globalization;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;


namespace Wiktionary
{

    public class WiktionaryEntry
    {
        public string word;
        public IList<WordDefinition> definitions = new List<WordDefinition>();

        /// <summary>
        /// Builds multiline text: the word, then each definition numbered from 1 with one tab of
        /// indent, then that definition's examples with two tabs and a dash.
        /// </summary>
        public override string ToString()
        {
            var result = new StringBuilder();
            
            result.AppendLine(word);
            
            for (var d = 0; d < definitions.Count; d++)
            {
                result.AppendLine($"\t{d + 1}. {definitions[d].definition}");
                foreach (var e in definitions[d].examples)
                    result.AppendLine("\t\t - " + e.example);
            }
            
            return result.ToString();
        }

        /// <summary>
        /// Json.NET writes the public fields, so the output holds word and definitions, with
        /// examples nested in each definition.
        /// </summary>
        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
    
    public class WordDefinition
    {
        public string definition;
        public IList<WordUsage> examples = new List<WordUsage>();
    }
    
    
    public class WordUsage
    {
        public string example;
    }
}

/// see: https://www.mediawiki.org/wiki/API:Search
/// see: https://mediawiki.org/wiki/API:Parsing_wikitext
/// see: http://www.mediawiki.org/wiki/Extension:TextExtracts#API Request
namespace Wiktionary
{

    /// <summary>
    /// Holds no instance state. Each method returns an IEnumerator that is meant to run as a
    /// coroutine, and its callback fires once, after the request completes.
    /// </summary>
    public class WiktionaryClient
    {
        // revisions with query types
        private static readonly string revisionsQuery =
            Assets.Scripts.Configuration.StandInUrl.Replace(@"https://{0}.wiktionary.org/w/api.php?format=json&formatversion=2&action=query&prop=revisions&rvprop=content&titles={1}&redirects=true");
        // extract with query types
        private static readonly string extractQuery =
            Assets.Scripts.Configuration.StandInUrl.Replace(@"https://{0}.wiktionary.org/w/api.php?format=json&formatversion=2&action=query&prop=extracts&titles={1}&redirects=true");

        /// <summary>
        /// {0} takes the wiki language code and {1} the word. The srprop=wordcount part returns the
        /// word count that Search uses to rank matches.
        /// </summary>
        private static readonly string searchQuery =
            Assets.Scripts.Configuration.StandInUrl.Replace(@"https://{0}.wiktionary.org/w/api.php?format=json&formatversion=2&action=query&list=search&srsearch=intitle:{1}&srprop=wordcount");
        
        private static readonly string prefixSearchQuery =
            Assets.Scripts.Configuration.StandInUrl.Replace(@"https://{0}.wiktionary.org/w/api.php?format=json&formatversion=2&action=query&list=prefixsearch&pssearch={1}");

        /// <summary>
        /// Keeps only results whose title equals the word, then picks the one with the highest word
        /// count. The callback gets a null title when nothing matches.
        /// </summary>
        public IEnumerator Search(string lang, string word, Action<string, string> callback)
        {
            var searchUrl = GetSearchUrl(lang, word);
            var request = UnityWebRequest.Get(searchUrl);
            yield return request.Send();
            
            // Only network-level failures take this branch. Otherwise the body is deserialized as
            // it arrives.
            if (request.isNetworkError)
            {
                callback?.Invoke(request.error, null);
            }
            else
            {
                var searchResults = WiktionarySearchList.FromJson(request.downloadHandler.text);
                // The comparison ignores case and non-spacing marks, so a search for "cafe"
                // matches a title "Café". OrderByDescending puts the largest wordcount first.
                var pageTitle = searchResults.query.search
                    .Where(e => String.Compare(e.title, word, CultureInfo.InvariantCulture, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace) == 0)
                    .OrderByDescending(e => e.wordcount)
                    .Select(e => e.title).FirstOrDefault();
                callback?.Invoke(null, pageTitle);
            }
        }
        
        /// <summary>
        /// Uses the same equality filter as Search but returns every matching title, in API order,
        /// as a list that may be empty.
        /// </summary>
        public IEnumerator PrefixSearch(string lang, string word, Action<string, List<string>> callback)
        {
            var searchUrl = GetPrefixSearchUrl(lang, word);
            var request = UnityWebRequest.Get(searchUrl);
            yield return request.Send();
            
            if (request.isNetworkError)
            {
                callback?.Invoke(request.error, null);
            }
            else
            {
                var searchResults = WiktionaryPrefixSearchList.FromJson(request.downloadHandler.text);
                var pageTitles = searchResults.query.prefixsearch
                    .Where(e => String.Compare(e.title, word, CultureInfo.InvariantCulture, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace) == 0)
                    .Select(e => e.title)
                    .ToList();
                callback?.Invoke(null, pageTitles);
            }
        }

        public IEnumerator Query(string lang, string title, Action<string, WiktionaryExtract> callback)
        {
            var extractUrl = GetExtractUrl(lang, title);
            var request = UnityWebRequest.Get(extractUrl);
            yield return request.Send();
            
            if (request.isNetworkError)
            {
                callback?.Invoke(request.error, null);
            }
            else
            {
                // The page is not checked here. A missing page is detected later through IsMissing
                // or by the parser.
                var extract = WiktionaryExtract.FromJson(request.downloadHandler.text);
                callback?.Invoke(null, extract);
            }   
        }

        private static string GetSearchUrl(string lang, string word)
        {
            return String.Format(searchQuery, lang, word);
        }
        
        private string GetPrefixSearchUrl(string lang, string word)
        {
            return String.Format(prefixSearchQuery, lang, word);
        }
        
        /// <summary>
        /// Russian uses the extracts query, whose HTML RuWiktionaryParser reads. Every other
        /// language gets raw revision wikitext, which the line-based parsers read.
        /// </summary>
        private static string GetExtractUrl(string lang, string title)
        {
            if (lang == "ru")
            {
                return String.Format(extractQuery, lang, title);
            }

            return String.Format(revisionsQuery, lang, title);
        }

    }
}
