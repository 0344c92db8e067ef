/*
 * Event data pairing a received GameStateSyncDto with the GameTimeLineDetector built from it; both
 * are set once in the constructor and are read-only afterwards.
 */
using System;
using Assets.Scripts.Domain.Dto;
using Assets.Scripts.Scenes.MainGame;

namespace Assets.Scripts.Network.DataProviders
{
    public class GameRestoringArgs : EventArgs
    {
        public GameTimeLineDetector GameState { get; private set; }
        public GameStateSyncDto State { get; private set; }

        public GameRestoringArgs(GameTimeLineDetector gameState, GameStateSyncDto state)
        {
            GameState = gameState;
            State = state;
        }
    }
}
