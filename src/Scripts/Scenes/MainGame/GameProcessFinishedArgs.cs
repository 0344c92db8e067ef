/*
 * Event data for the end of a game process, carrying the GameProcessFinishedType it was raised
 * with.
 */
using System;

namespace Assets.Scripts.Scenes.MainGame
{
    public class GameProcessFinishedArgs : EventArgs
    {
        public GameProcessFinishedType ProcessFinishedType { get; private set; }

        public GameProcessFinishedArgs(GameProcessFinishedType processFinishedType)
        {
            ProcessFinishedType = processFinishedType;
        }
    }
}
