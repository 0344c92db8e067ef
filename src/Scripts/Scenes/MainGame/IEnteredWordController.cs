/*
 * Holds the word being entered, with events for it changing, being entered or losing a character,
 * plus reset and cleanup.
 */
using System;

namespace Assets.Scripts.Scenes.MainGame
{
    public interface IEnteredWordController
    {
        event EventHandler<WordChangedArgs> WordChanged;

        event EventHandler<WordEnteredArgs> WordEntered;

        event EventHandler<CharRemovedArgs> CharRemoved;

        void Reset();

        void Cleanup();

        string CurrentWord { get; }
    }
}
