/*
 * Checks a word and returns a bool, with correct, incorrect and already-existing events and a
 * reset.
 */
using System;

namespace Assets.Scripts.Scenes.MainGame
{
    public interface IWordChecker
    {
        void Reset();
        bool Check(string word);
        event EventHandler<WordEnteredArgs> Correct;
        event EventHandler<WordEnteredArgs> Incorrect;
        event EventHandler<WordEnteredArgs> AlreadyExists;
    }
}
