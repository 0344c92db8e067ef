/*
 * Two line-based parsers, for Portuguese and French, that read raw wikitext from the first
 * revision of the first page. ProcessLines walks the lines and tracks the current level-1 and
 * level-2 headings. A "# " line under the target-language heading starts a definition, and later
 * "#*" lines collect into a shared buffer as its examples. AddUsage flushes that buffer into the
 * open definition and can close it. NormalizeWikidata strips links, templates, tags, comments and
 * quote markup before any text is stored; the French class also unwraps {{w|...}} templates.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace Wiktionary
{
    public class PtWiktionaryParser : IWiktionaryParser
    {
        // https://regex101.com/r/LbX74K/3
        private static readonly string heading1Regex = @"^(=)([\w\s{}-]+)(=)$";
        // https://regex101.com/r/naeDwT/6
        private static readonly string heading2Regex = @"^(==)([\w\s{}]+)(==)$";
        
        // https://regex101.com/r/kKPLnL/1
        private static readonly string linkRegex = @"(\[{2})([\w\s’-]+?)(\]{2})";
        // https://regex101.com/r/fN9MdP/1
        private static readonly string wikipediaArticleRegex = @"(\[{2})([\w\s]+?)\|([\w\s]+?)(\]{2})";
        
        // https://regex101.com/r/r6OdqL/1
        private static readonly string wikipediaArticleRegex2 = @"\{\{\w+\|([\w\s]+?)}}";
        
        // https://regex101.com/r/c8NfqR/1
        private static readonly string contextDataRegex =
            @"(\[{2})([\w\W]+?)(\]{2})|(\{\{)([\w\W]+?)(}}\:?\s*)"; // matches characters including line breaks
        // https://regex101.com/r/rS11mg/1
        private static readonly string htmlTagRegex = @"(<\w+.*?/>)|(<\w+.*?>.*?</\w+>)";
        // https://regex101.com/r/cpgsWF/2
        private static readonly string xmlCommentRegex = @"(<!--)(.*?)(-->)";
        // https://regex101.com/r/pVseEz/1
        private static readonly string startingAndTrailingCommasRegex = @"(^, )|(,$)";
        // https://regex101.com/r/aGewdj/1
        private static readonly string italicsAndBoldRegex = @"'{2,3}";
        /// <summary>
        /// Text is kept only if at least one word character survives normalization.
        /// </summary>
        private static readonly string wordCharactersRegex = @"\w";
        
        public WiktionaryEntry Parse(WiktionaryExtract extract)
        {
            var result = new WiktionaryEntry();
            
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

            // A missing page or empty revision list returns an entry with only the word set.
            if (page.revisions.Count == 0)
            {
                // no page
                return result;
            }

            var revision = page.revisions[0];
            
            // A null wordClass accepts definitions under any level-2 heading.
            ProcessLines(revision.content, @"{{-pt-}}", null, result);
            
            return result;
        }
        
        /// <summary>
        /// Order matters: links are unwrapped before contextDataRegex would delete them along with
        /// their text. Example: "[[casa]] de [[pedra|pedras]]{{x}}" becomes "casa de pedras", then
        /// "Casa de pedras".
        /// </summary>
        private string NormalizeWikidata(string text)
        {
            text = Regex.Replace(text, linkRegex, "$2");
            text = Regex.Replace(text, wikipediaArticleRegex, "$3"); // must be before contextDataRegex
            text = Regex.Replace(text, htmlTagRegex, "");
            text = Regex.Replace(text, contextDataRegex, "");
            text = text.Replace("{{...}}", "[...]"); 
            text = Regex.Replace(text, xmlCommentRegex, "");
            text = Regex.Replace(text, startingAndTrailingCommasRegex, "");
            text = Regex.Replace(text, italicsAndBoldRegex, "");

            // Text of one character or less is not capitalized.
            if (text.Length > 1)
                text = char.ToUpper(text[0]) + text.Substring(1, text.Length - 1); // uppercase the first character
            
            return text;
        }

        private void ProcessLines(string text, string wordLanguage, string wordClass, WiktionaryEntry result)
        {
            string heading1 = string.Empty, heading2 = string.Empty;
            WordDefinition definition = null;
            var usageBuffer = new StringBuilder();
            
            foreach (var l in text.Split('\n'))
            {
                if (Regex.IsMatch(l, heading1Regex))
                {
                    // A new heading closes any open definition, so examples never attach across
                    // sections.
                    heading1 = Regex.Replace(l, heading1Regex, "$2");
                    AddUsage(ref definition, usageBuffer, true);
                }
                else if (Regex.IsMatch(l, heading2Regex))
                {
                    heading2 = Regex.Replace(l, heading2Regex, "$2");
                    AddUsage(ref definition, usageBuffer, true);
                }
                else 
                {
                    var context = heading2;

                    // region blacklist
                    if (heading2.Contains("Etimologia") || 
                        heading2.Contains("Anagrama"))
                    {
                        continue;
                    }

                    // region word definition
                    if (l.StartsWith("# ") && heading1.Contains(wordLanguage))
                    {
                        // Flushes the pending example into the previous definition and closes it
                        // before a new one starts.
                        AddUsage(ref definition, usageBuffer, true);

                        if (wordClass == null || context.Contains(wordClass))
                        {
                            // Replace removes every "# " in the line, not only the leading one.
                            var localDefinition = l.Replace("# ", "");
                            localDefinition = NormalizeWikidata(localDefinition);
                            // When nothing readable is left, definition stays null, so the "#*"
                            // lines that follow are ignored.
                            if (Regex.IsMatch(localDefinition, wordCharactersRegex))
                            {
                                definition = new WordDefinition {definition = localDefinition};
                                result.definitions.Add(definition);
                            }
                        }
                    }
                    // endregion
                    // region usage nested to definition
                    else if (definition != null && l.StartsWith("#*"))
                    {
                        // Flushing before appending makes each "#*" line a separate example while
                        // keeping the definition open.
                        AddUsage(ref definition, usageBuffer, false);
                        usageBuffer.Append(Regex.Replace(l, @"#\*\s*", ""));
                    }
                    // endregion
                }
            }
            
            // Final flush, so the last buffered example is not lost at the end of the text.
            AddUsage(ref definition, usageBuffer, true);
        }
        
        /// <summary>
        /// The ref parameter lets the caller's definition variable be cleared when endDefinition is
        /// true. With false, only the buffer is emptied.
        /// </summary>
        private void AddUsage(ref WordDefinition definition, StringBuilder buffer, bool endDefinition)
        {
            if (definition != null && buffer.Length > 0)
            {
                var usage = buffer.ToString().Replace("\n", "");
                usage = NormalizeWikidata(usage);
                if (Regex.IsMatch(usage, wordCharactersRegex))
                {
                    definition.examples.Add(new WordUsage
                    {
                        example = usage
                    });
                }
            }

            // The buffer is cleared even when no definition is open, so stray text never carries
            // over.
            buffer.Length = 0;
            
            if(endDefinition)
                definition = null;
        }
        
    }

    /// <summary>
    /// Follows the same flow as the Portuguese parser, with headings one level deeper: "==...=="
    /// for language sections and "===...===" for the sections below them.
    /// </summary>
    public class FrWiktionaryParser : IWiktionaryParser
    {
        /// <summary>
        /// '|' and spaces are allowed, so "== {{langue|fr}} ==" gives " {{langue|fr}} ", which
        /// contains the marker. Three-equals lines cannot match, because group 2 excludes '='.
        /// </summary>
        private static readonly string heading1Regex = @"^(==)([\w\s\{\}\|]+)(==)$";
        private static readonly string heading2Regex = @"^(===)([\w\s{\}\|]+)(===)$";
        
        private static readonly string linkRegex = @"(\[{2})([\w\s\’\-]+?)(\]{2})";
        /// <summary>
        /// The link target may contain ':', and the shown text may contain braces or backslashes.
        /// </summary>
        private static readonly string wikipediaArticleRegex = @"(\[{2})([\w\s\:]+?)\|([\w\s\\{\}]+?)(\]{2})";
        
        /// <summary>
        /// Unwraps {{w|text}} to text. It runs before contextDataRegex, which would otherwise
        /// delete the whole template.
        /// </summary>
        private static readonly string wikipediaArticleRegex2 = @"\{\{w\|(.+?)}}";
        
        private static readonly string contextDataRegex =
            @"(\[{2})([\w\W]+?)(\]{2})|(\{\{)([\w\W]+?)(}}\:?\s*)"; // matches characters including line breaks
        private static readonly string htmlTagRegex = @"(<\w+.*?/>)|(<\w+.*?>.*?</\w+>)";
        private static readonly string xmlCommentRegex = @"(<!--)(.*?)(-->)";
        private static readonly string startingAndTrailingCommasRegex = @"(^, )|(,$)";
        private static readonly string italicsAndBoldRegex = @"'{2,3}";
        private static readonly string wordCharactersRegex = @"\w";
        
        public WiktionaryEntry Parse(WiktionaryExtract extract)
        {
            var result = new WiktionaryEntry();
            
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

            if (page.revisions.Count == 0)
            {
                // no page
                return result;
            }

            var revision = page.revisions[0];
            
            ProcessLines(revision.content, @"{{langue|fr}}", null, result);
            
            return result;
        }
        
        private string NormalizeWikidata(string text)
        {
            text = Regex.Replace(text, linkRegex, "$2");
            text = Regex.Replace(text, wikipediaArticleRegex, "$3"); // must be before contextDataRegex
            // Must come before contextDataRegex for the same reason as the link patterns above.
            text = Regex.Replace(text, wikipediaArticleRegex2, "$1");
            text = Regex.Replace(text, htmlTagRegex, "");
            text = Regex.Replace(text, contextDataRegex, "");
            text = text.Replace("{{...}}", "[...]"); 
            text = Regex.Replace(text, xmlCommentRegex, "");
            text = Regex.Replace(text, startingAndTrailingCommasRegex, "");
            text = Regex.Replace(text, italicsAndBoldRegex, "");

            if (text.Length > 1)
                text = char.ToUpper(text[0]) + text.Substring(1, text.Length - 1); // uppercase the first character
            
            return text;
        }

        private void ProcessLines(string text, string wordLanguage, string wordClass, WiktionaryEntry result)
        {
            string heading1 = string.Empty, heading2 = string.Empty;
            WordDefinition definition = null;
            var usageBuffer = new StringBuilder();
            
            foreach (var l in text.Split('\n'))
            {
                if (Regex.IsMatch(l, heading1Regex))
                {
                    heading1 = Regex.Replace(l, heading1Regex, "$2");
                    AddUsage(ref definition, usageBuffer, true);
                }
                else if (Regex.IsMatch(l, heading2Regex))
                {
                    heading2 = Regex.Replace(l, heading2Regex, "$2");
                    AddUsage(ref definition, usageBuffer, true);
                }
                else 
                {
                    var context = heading2;

                    // region blacklist
                    if (heading2.Contains("étymologie") || 
                        heading2.Contains("prononciation") ||
                        heading2.Contains("références"))
                    {
                        continue;
                    }

                    // region word definition
                    if (l.StartsWith("# ") && heading1.Contains(wordLanguage))
                    {
                        AddUsage(ref definition, usageBuffer, true);

                        if (wordClass == null || context.Contains(wordClass))
                        {
                            var localDefinition = l.Replace("# ", "");
                            localDefinition = NormalizeWikidata(localDefinition);
                            if (Regex.IsMatch(localDefinition, wordCharactersRegex))
                            {
                                // Kept as the open definition, so the "#*" lines that follow
                                // attach to it.
                                definition = new WordDefinition {definition = localDefinition};
                                result.definitions.Add(definition);
                            }
                        }
                    }
                    // endregion
                    // region usage nested to definition
                    else if (definition != null && l.StartsWith("#*"))
                    {
                        // Each "#*" line flushes the previous example before buffering its own
                        // text.
                        AddUsage(ref definition, usageBuffer, false);
                        usageBuffer.Append(Regex.Replace(l, @"#\*\s*", ""));
                    }
                    // endregion
                }
            }
            
            // Flushes the last example of the last definition.
            AddUsage(ref definition, usageBuffer, true);
        }
        
        private void AddUsage(ref WordDefinition definition, StringBuilder buffer, bool endDefinition)
        {
            // The example is added only when a definition is open and the buffer is not empty.
            if (definition != null && buffer.Length > 0)
            {
                var usage = buffer.ToString().Replace("\n", "");
                usage = NormalizeWikidata(usage);
                if (Regex.IsMatch(usage, wordCharactersRegex))
                {
                    definition.examples.Add(new WordUsage
                    {
                        example = usage
                    });
                }
            }

            buffer.Length = 0;
            
            if(endDefinition)
                definition = null;
        }
    }
    
}
