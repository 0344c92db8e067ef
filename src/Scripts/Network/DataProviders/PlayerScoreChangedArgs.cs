/*
 * Event data carrying a SubmitedWord; GameEventProvider raises it when the server accepts a word.
 */
using System;
using Assets.Scripts.Domain;

namespace Assets.Scripts.Network.DataProviders
{
    public class PlayerScoreChangedArgs : EventArgs
    {
        public SubmitedWord SubmitedWord { get; private set; }
        
        public PlayerScoreChangedArgs(SubmitedWord submitedWord)
        {
            SubmitedWord = submitedWord;
        }
    }
}
