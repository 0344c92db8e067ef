/*
 * Event data carrying the text of an entered or checked word.
 */
using System;

namespace Assets.Scripts.Scenes.MainGame
{
    public class WordEnteredArgs : EventArgs
    {
        public string Word { get; private set; }
        
        public WordEnteredArgs(string word)
        {
            Word = word;
        }
    }
}
