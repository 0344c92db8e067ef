namespace Wiktionary
{
    /// <summary>
    /// For languages without a parser: gives the page title as the word and no definitions.
    /// </summary>
    public class FakeWictionaryParser : IWiktionaryParser
    {
        public WiktionaryEntry Parse(WiktionaryExtract extract)
        {
            var result = new WiktionaryEntry();
            if (extract.query != null && extract.query.pages.Count > 0)
            {
                result.word = extract.query.pages[0].title;
            }
            return result;
        }
    }
}
