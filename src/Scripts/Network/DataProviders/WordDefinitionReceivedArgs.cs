/*
 * Result of a definition lookup. The first constructor sets the locale, word and definition and
 * leaves Exception null. The second sets only Exception and leaves the other three null, so
 * listeners check Exception to tell failure from success.
 */
using System;
using Wiktionary;

namespace Assets.Scripts.Network.DataProviders
{
    public class WordDefinitionReceivedArgs : EventArgs
    {
        public string Locale { get; private set; }
        public string Word { get; private set; }
        public WiktionaryEntry Definition { get; private set; }
        public Exception Exception { get; private set; }

        public WordDefinitionReceivedArgs(string locale, string word, WiktionaryEntry definition)
        {
            Locale = locale;
            Word = word;
            Definition = definition;
        }

        public WordDefinitionReceivedArgs(Exception exception)
        {
            Exception = exception;
        }
    }
}
