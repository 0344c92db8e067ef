/*
 * Defines the Json.NET shapes of MediaWiki query, search and prefix-search responses, and picks a
 * parser by language code. The Russian parser reads the first page's HTML extract. It first drops
 * line breaks, then cuts out the ordered list that follows a fixed section anchor. It then splits
 * that list into items, and splits each item into a tag-stripped definition and its usage
 * examples, dropping placeholder examples.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace Wiktionary
{
    /// <summary>
    /// see: https://www.mediawiki.org/wiki/API:Query
    /// </summary>
    public class WiktionaryExtract
    {
        public bool? batchcomplete;
        public WiktionaryExtractQuery query;

        /// <summary>
        /// True only when the first page exists and carries missing=true. A null query, an empty
        /// page list or an absent flag all give false.
        /// </summary>
        public bool IsMissing => query != null && query.pages != null && query.pages.Count > 0 &&
                                 query.pages[0].missing.HasValue && query.pages[0].missing.Value;
        
        public static WiktionaryExtract FromJson(string json) => JsonConvert.DeserializeObject<WiktionaryExtract>(json);
    }
    
    public class WiktionaryExtractQuery
    {
        /// <summary>
        /// Starts as an empty list, and parsers check its Count before indexing pages[0].
        /// </summary>
        public IList<WiktionaryPage> pages = new List<WiktionaryPage>();
    }
    
    public class WiktionaryPage
    {
        public long? pageid;
        public long? ns;
        public string title;
        public string extract;
        public bool? missing;
        public IList<WiktionaryPageRevision> revisions = new List<WiktionaryPageRevision>();
    }
    
    public class WiktionaryPageRevision
    {
        public string contentformat;
        public string contentmodel;
        public string content;
    }
    
    /// <summary>
    /// see: https://www.mediawiki.org/wiki/API:Search
    /// </summary>
    public class WiktionarySearchList
    {
        public bool? batchcomplete;
        public WiktionarySearchQuery query;
        
        public static WiktionarySearchList FromJson(string json) => JsonConvert.DeserializeObject<WiktionarySearchList>(json);
    }
    
    public class WiktionarySearchQuery
    {
        public WiktionarySearchInfo searchinfo;
        public IList<WiktionarySearchResult> search = new List<WiktionarySearchResult>();
    }

    public class WiktionarySearchResult
    {
        public long? ns;

        public string title;

        public long? pageid;

        public long? wordcount;
    }

    public class WiktionarySearchInfo
    {
        public long? totalhits;
    }
    
    
    /// <summary>
    /// see: https://www.mediawiki.org/wiki/API:Prefixsearch
    /// </summary>
    public class WiktionaryPrefixSearchList
    {
        public bool? batchcomplete;
        
        public WiktionaryPrefixSearchQuery query;

        public static WiktionaryPrefixSearchList FromJson(string json) =>
            JsonConvert.DeserializeObject<WiktionaryPrefixSearchList>(json);
    }
    
    public class WiktionaryPrefixSearchQuery
    {
        public IList<WiktionaryPrefixSearchResult> prefixsearch = new List<WiktionaryPrefixSearchResult>();
    }
    
    public class WiktionaryPrefixSearchResult
    {
        public long? ns;

        public string title;

        public long? pageid;
    }

    public static class WiktionaryParserFactory
    {
        /// <summary>
        /// Matches only the exact lowercase codes. Any other value, including "EN" or null, falls
        /// through to FakeWictionaryParser.
        /// </summary>
        public static IWiktionaryParser CreateParser(string lang)
        {
            switch (lang)
            {
                case "ru":
                    return new RuWiktionaryParser();
                case "en":
                    return new EnWiktionaryParser();       
                case "es":
                    return new EsWiktionaryParser();       
                case "fr":
                    return new FrWiktionaryParser();       
                case "de":
                    return new DeWiktionaryParser();      
                case "pt":
                    return new PtWiktionaryParser();
                default:
                    return new FakeWictionaryParser();
            }
        }
    }
    
    public class RuWiktionaryParser : IWiktionaryParser
    {
        /// <summary>
        /// Captures the text between the first &lt;ol&gt; after the section span and the next
        /// &lt;/ol&gt;. The lazy .*? stops at the first closing tag.
        /// </summary>
        private static readonly string definitionsPattern = "<span id=\".D0.97.D0.BD.D0.B0.D1.87.D0.B5.D0.BD.D0.B8.D0.B5\">(?:.*?)<ol>(?<definitions>.*?)</ol>";
        private static readonly string definitionPattern = "<li>(?<definition>.*?)</li>";
        /// <summary>
        /// Skips leading &lt;span&gt;…&lt;/span&gt; groups and their comma, colon or space
        /// separators. It takes the text from the first word character as the definition, and the
        /// tail starting at "&lt;span&gt;◆" as the usages, which may be absent.
        /// </summary>
        private static readonly string usagesPattern = @"^(?:<span.*?</span>[,:\s]*)*(?<definition>\w+.*?)(?<usages><span>◆.*)?$";
        private static readonly string usagePattern = "<span>◆\\s*<span>(?<usage>.*?)</span></span>";
        private static readonly string tagPattern = @"<.*?>";
        /// <summary>
        /// Any example whose lowercased text contains this phrase is dropped.
        /// </summary>
        private static readonly string noUsageString = "не указан пример употребления";

        public WiktionaryEntry Parse(WiktionaryExtract extract)
        {
            var result = new WiktionaryEntry();
            
            // This early return leaves word null, unlike the missing-page case below.
            if (extract.query == null || extract.query.pages.Count == 0)
            {
                // no page
                return result;
            }

            var page = extract.query.pages[0];
            result.word = page.title;
            
            if (page.missing.HasValue && page.missing.Value)
            {
                // no page
                return result;
            }

            // Newlines are removed first because '.' in these patterns does not cross line breaks.
            var match = Regex.Match(page.extract.Replace("\n", string.Empty), definitionsPattern);

            if (!match.Success)
            {
                // no definitions
                return result;
            }
            
            var definitionMatches = Regex.Matches(match.Groups["definitions"].Value, definitionPattern);

            foreach (Match defMatch in definitionMatches)
            {
                // An item that fails usagesPattern yields null and is skipped.
                var definition = ParseDefinition(defMatch.Groups["definition"].Value);
                
                if(definition != null)
                    result.definitions.Add(definition);
            }
            
            return result;
        }

        /// <summary>
        /// Example: "&lt;span&gt;x&lt;/span&gt;, text &lt;span&gt;◆
        /// &lt;span&gt;ex&lt;/span&gt;&lt;/span&gt;" skips the leading span. The definition becomes
        /// "text " and the single usage becomes "ex".
        /// </summary>
        private WordDefinition ParseDefinition(string definition)
        {
            var match = Regex.Match(definition, usagesPattern);

            if (!match.Success)
            {
                // no definitions
                return null;
            }

            var result = new WordDefinition
            {
                definition = RemoveTags(match.Groups["definition"].Value),
            };
            
            var usageMatches = Regex.Matches(match.Groups["usages"].Value, usagePattern);

            foreach (Match uMatch in usageMatches)
            {
                var example = RemoveTags(uMatch.Groups["usage"].Value);

                // noUsageString is already lowercase, so lowercasing the example is enough to
                // compare them.
                if (!example.ToLower().Contains(noUsageString))
                    result.examples.Add(new WordUsage {example = example});
            }
            
            return result;
        }

        /// <summary>
        /// Removes only the tags themselves; the text between paired tags stays.
        /// </summary>
        private string RemoveTags(string html)
        {
            return Regex.Replace(html, tagPattern, string.Empty);
        }
    }
}
