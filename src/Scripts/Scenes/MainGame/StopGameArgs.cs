/*
 * Event data that carries the GameResult of a finished game to the handlers of a stop-game event.
 */
using System;
using Assets.Scripts.Domain;
namespace Assets.Scripts.Scenes.MainGame
{
    public class StopGameArgs: EventArgs
    {
        public StopGameArgs(GameResult gameResult)
        {
            this.GameResult = gameResult;
        }

        public GameResult GameResult { get; private set; }
    }
}
