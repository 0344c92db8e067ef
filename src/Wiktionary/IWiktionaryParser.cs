/*
 * Contract that turns a fetched Wiktionary API response into a word entry.
 */
using Newtonsoft.Json;

namespace Wiktionary
{
    public interface IWiktionaryParser
    {
        WiktionaryEntry Parse(WiktionaryExtract extract);
    }
}
