/*
 * Turns a Wiktionary API extract into a WiktionaryEntry of Spanish definitions and their examples,
 * following the English parser's flow with Spanish markup. Parse takes the first page's title and
 * first revision. ProcessLines tracks the latest level-2 and level-3/4 headings and opens a
 * WordDefinition at each numbered definition line. AddUsage moves each labelled example into that
 * definition, which closes at headings, new definitions and the end of the text.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace Wiktionary
{
    /// <summary>
    /// Same line flow as PtWiktionaryParser for Spanish wikitext: the language heading
    /// "== {{lengua|es}} ==", part-of-speech headings such as "=== {{sustantivo masculino|es}} ===",
    /// ";1: " definitions and ":*'''Ejemplo:''' " examples.
    /// </summary>
    public class EsWiktionaryParser : IWiktionaryParser
    {
        /// <summary>
        /// Braces and pipes are allowed so templated headings match; "== {{lengua|es}} ==" yields "
        /// {{lengua|es}} ", which contains the language key.
        /// </summary>
        private static readonly string heading1Regex = @"^(==)([\w\s{}\|]+)(==)$";
        private static readonly string heading2Regex = @"^(={3,4})([\w\s{}\|]+)(={3,4})$";
        /// <summary>
        /// Example: ";1 Astronomía: Cuerpo celeste." loses everything up to the first colon and the
        /// spaces after it, leaving "Cuerpo celeste.".
        /// </summary>
        private static readonly string definitionLineRegex = @"^;\d+[^:]*:\s*";
        /// <summary>
        /// Only bold "Ejemplo:" or "Ejemplos:" lines count, and the whole label is removed before
        /// the text is buffered.
        /// </summary>
        private static readonly string usageLineRegex = @"^:\*\s*'''Ejemplos?:'''\s*";

        private static readonly string linkRegex = @"(\[{2})([^\]\|]+?)(\]{2})";
        private static readonly string wikipediaArticleRegex = @"(\[{2})([^\]\|]+?)\|([^\]\|]+?)(\]{2})";
        private static readonly string wikipediaArticleRegex2 = @"\{\{w\|([^\|}]+?)}}";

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

            // This reads as (missing is true) or no revisions; either way the word is kept and no
            // definitions come back.
            if (page.missing.HasValue && page.missing.Value || page.revisions.Count == 0)
            {
                // no page
                return result;
            }

            ProcessLines(page.revisions[0].content, "{{lengua|es}}", result);

            return result;
        }

        /// <summary>
        /// Example: "{{csem|astronomía}} Un [[cuerpo]] [[astro|celeste]]" becomes "Un cuerpo
        /// celeste": the plain link keeps its word, the piped link its label, and the template with
        /// its trailing space is deleted.
        /// </summary>
        private string NormalizeWikidata(string text)
        {
            text = Regex.Replace(text, linkRegex, "$2");
            text = Regex.Replace(text, wikipediaArticleRegex, "$3"); // must be before contextDataRegex
            text = Regex.Replace(text, wikipediaArticleRegex2, "$1");
            text = Regex.Replace(text, htmlTagRegex, "");
            text = Regex.Replace(text, contextDataRegex, "");
            text = Regex.Replace(text, xmlCommentRegex, "");
            text = Regex.Replace(text, startingAndTrailingCommasRegex, "");
            text = Regex.Replace(text, italicsAndBoldRegex, "").Trim();

            if (text.Length > 1)
                text = char.ToUpper(text[0]) + text.Substring(1); // uppercase the first character

            return text;
        }

        private void ProcessLines(string text, string wordLanguage, WiktionaryEntry result)
        {
            string heading1 = string.Empty, heading2 = string.Empty;
            WordDefinition definition = null;
            var usageBuffer = new StringBuilder();

            foreach (var l in text.Split('\n'))
            {
                // Headings are checked before the skip test, so the section state updates even
                // inside skipped sections; before any level-2 heading every line is skipped.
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
                else if (!heading1.Contains(wordLanguage) ||
                         heading2.Contains("Etimología") ||
                         heading2.Contains("Pronunciación") ||
                         heading2.Contains("Traducciones"))
                {
                    // heading2 survives a new level-2 heading, so a stale "Etimología" keeps
                    // skipping lines until the next level-3/4 heading.
                    continue;
                }
                else if (Regex.IsMatch(l, definitionLineRegex))
                {
                    AddUsage(ref definition, usageBuffer, true);

                    var localDefinition = NormalizeWikidata(Regex.Replace(l, definitionLineRegex, ""));
                    // A definition that is only markup is dropped; definition stays null, so its
                    // examples are ignored as well.
                    if (Regex.IsMatch(localDefinition, wordCharactersRegex))
                    {
                        definition = new WordDefinition {definition = localDefinition};
                        result.definitions.Add(definition);
                    }
                }
                else if (definition != null && Regex.IsMatch(l, usageLineRegex))
                {
                    // Flushes the previous example without closing the definition, so each example
                    // line becomes its own WordUsage.
                    AddUsage(ref definition, usageBuffer, false);
                    usageBuffer.Append(Regex.Replace(l, usageLineRegex, ""));
                }
            }

            AddUsage(ref definition, usageBuffer, true);
        }

        /// <summary>
        /// Turns the buffer into one example of the open definition when it holds a word character,
        /// then empties the buffer. With endDefinition set, it also closes the caller's definition
        /// through ref.
        /// </summary>
        private void AddUsage(ref WordDefinition definition, StringBuilder buffer, bool endDefinition)
        {
            if (definition != null && buffer.Length > 0)
            {
                var usage = NormalizeWikidata(buffer.ToString());
                if (Regex.IsMatch(usage, wordCharactersRegex))
                {
                    definition.examples.Add(new WordUsage {example = usage});
                }
            }

            buffer.Length = 0;

            if (endDefinition)
                definition = null;
        }
    }
}
