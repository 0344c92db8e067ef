/*
 * Fake game event handler whose only behaviour is logging each submitted word to the Unity
 * console.
 */
using System;
using Assets.Scripts.Network.DataProviders;
using UnityEngine;

namespace Assets.Scenes.Test.Mocks
{
    public class GameEventHandlerMock : IGameEventHandler
    {
        public event EventHandler PlayersInitialized;
        public event EventHandler<PlayerScoreChangedArgs> PlayerScoreChanged;

        public void FirePlayersInitialized()
        {
        }

        public void SubmitWord(string word)
        {
            Debug.LogFormat("WORD SUBMITTED: {0}", word);
        }
    }
}
