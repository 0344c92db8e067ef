/*
 * Event data that GameStateReceiver raises with a received GameStateSyncDto and the
 * GameTimeLineDetector built from it; both are set in the constructor and cannot change
 * afterwards.
 */
using System;
using Assets.Scripts.Domain.Dto;
using Assets.Scripts.Scenes.MainGame;

namespace Assets.Scripts.Network.DataProviders
{
    public class GameStateReceivedArgs : EventArgs
    {
        public GameStateSyncDto State { get; private set; }
        public GameTimeLineDetector GameState { get; private set; }

        public GameStateReceivedArgs(GameStateSyncDto state, GameTimeLineDetector gameState)
        {
            State = state;
            GameState = gameState;
        }
    }
}
