/*
 * Checks that the parser WiktionaryParserFactory returns for a language code pulls the first
 * definition and its first example from a Wiktionary page. Each test builds a page by hand, wraps
 * it with Extract into the query shape Parse takes, and asserts on entry.definitions. Most cases
 * put raw wikitext in a revision, and each language marks sections, meanings and examples
 * differently. The Russian case supplies an HTML extract instead.
 */
using System.Collections.Generic;
using Wiktionary;
using Xunit;

namespace Tests
{
    public class WiktionaryParserTests
    {
        /// <summary>
        /// Each row pairs a language with markup in its own style, for example "#" meanings with
        /// "#:" examples in English or ";1:" with ":*" in Spanish.
        /// </summary>
        [Theory]
        [InlineData("en", "==English==\n===Noun===\n# A large body that orbits a star.\n#: ''Earth is a planet.''\n", "A large body that orbits a star", "Earth is a planet")]
        [InlineData("es", "== {{lengua|es}} ==\n=== Sustantivo masculino ===\n;1: Vía por donde se transita.\n:*'''Ejemplo:''' Todos los caminos llevan a Roma.\n", "Vía por donde se transita", "Todos los caminos llevan a Roma")]
        [InlineData("fr", "== {{langue|fr}} ==\n=== {{S|nom|fr}} ===\n# Bâtiment d’habitation.\n#* ''La maison est blanche.''\n", "Bâtiment d’habitation", "La maison est blanche")]
        [InlineData("de", "== Garten ({{Sprache|Deutsch}}) ==\n=== {{Wortart|Substantiv|Deutsch}} ===\n{{Bedeutungen}}\n:[1] Grundstück mit Pflanzen.\n{{Beispiele}}\n:[1] Die Bäume des Gartens blühen.\n", "Grundstück mit Pflanzen", "Die Bäume des Gartens blühen")]
        [InlineData("pt", "={{-pt-}}=\n==Substantivo==\n# Animal de carga.\n#* Os camelos atravessam o deserto.\n", "Animal de carga", "Os camelos atravessam o deserto")]
        public void ParsesTheDefinitionAndExampleOfItsLanguage(string lang, string wikitext, string definition, string example)
        {
            // missing is set to false so the page reads as an existing one.
            var page = new WiktionaryPage { title = "word", missing = false };
            page.revisions.Add(new WiktionaryPageRevision { contentformat = "text/x-wiki", contentmodel = "wikitext", content = wikitext });
            var entry = WiktionaryParserFactory.CreateParser(lang).Parse(Extract(page));

            // Contains rather than Equal lets the parsed text keep the trailing period that the
            // expected strings leave out.
            Assert.Contains(definition, entry.definitions[0].definition);
            Assert.Contains(example, entry.definitions[0].examples[0].example);
        }

        [Fact]
        public void GermanExamplesCountTheMeaningsOfTheirOwnWordClass()
        {
            var page = new WiktionaryPage { title = "Bank", missing = false };
            // Both word classes number their meaning and example [1], so an example could be
            // matched to the wrong class's meaning.
            page.revisions.Add(new WiktionaryPageRevision { contentformat = "text/x-wiki", contentmodel = "wikitext", content =
                "== Bank ({{Sprache|Deutsch}}) ==\n=== {{Wortart|Substantiv|Deutsch}} ===\n{{Bedeutungen}}\n:[1] Sitzmöbel für mehrere Personen.\n{{Beispiele}}\n:[1] Wir sitzen auf der Bank.\n"
                + "=== {{Wortart|Verb|Deutsch}} ===\n{{Bedeutungen}}\n:[1] Geld bei einer Bank anlegen.\n{{Beispiele}}\n:[1] Sie banken ihr Erspartes.\n" });
            var entry = WiktionaryParserFactory.CreateParser("de").Parse(Extract(page));

            // The noun's meaning keeps exactly one example, and the verb's example belongs to the
            // verb's meaning at index 1.
            Assert.Single(entry.definitions[0].examples);
            Assert.Contains("Sie banken ihr Erspartes", entry.definitions[1].examples[0].example);
        }

        [Fact]
        public void RussianReadsTheMeaningListOfTheExtract()
        {
            // The meaning is the li text; the example is the span after the ◆ marker inside it.
            var html = "<h4><span id=\".D0.97.D0.BD.D0.B0.D1.87.D0.B5.D0.BD.D0.B8.D0.B5\">Значение</span></h4><ol><li>главный город государства <span>◆ <span>Париж — столица Франции.</span></span></li></ol>";
            var entry = WiktionaryParserFactory.CreateParser("ru").Parse(Extract(new WiktionaryPage { title = "столица", extract = html, missing = false }));

            Assert.Contains("главный город государства", entry.definitions[0].definition);
            Assert.Contains("Париж — столица Франции.", entry.definitions[0].examples[0].example);
        }

        /// <summary>
        /// The page becomes the only entry in query.pages.
        /// </summary>
        private static WiktionaryExtract Extract(WiktionaryPage page)
        {
            return new WiktionaryExtract { query = new WiktionaryExtractQuery { pages = new List<WiktionaryPage> { page } } };
        }
    }
}
