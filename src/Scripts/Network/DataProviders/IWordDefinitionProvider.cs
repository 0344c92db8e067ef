/*
 * Loads a Wiktionary definition for a locale and word. It exposes the locale, word and definition,
 * paired with a received event.
 */
using Wiktionary;
using System;

namespace Assets.Scripts.Network.DataProviders
{
    interface IWordDefinitionProvider
    {
        string Locale { get; }

        string Word { get; }

        WiktionaryEntry Definition { get; }

        void LoadWordDefinition(string locale, string word);

        event EventHandler<WordDefinitionReceivedArgs> WordDefinitionReceived;
    }
}
