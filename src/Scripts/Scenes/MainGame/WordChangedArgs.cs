/*
 * Event data for a change of the composed word: its text and a visual snapshot of every letter
 * tile.
 */
using System;
using Assets.Scripts.Domain;

namespace Assets.Scripts.Scenes.MainGame
{
    public class WordChangedArgs : EventArgs
    {
        public string Word { get; private set; }
        public VisualCharStateInfo[] VisualState { get; private set; }

        public WordChangedArgs(string word, VisualCharStateInfo[] visualState)
        {
            Word = word;
            VisualState = visualState;
        }
    }
}
