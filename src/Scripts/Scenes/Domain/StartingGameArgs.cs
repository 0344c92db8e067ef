using System;

namespace Assets.Scripts.Scenes.Domain
{
    /// <summary>
    /// Carries the arena and the game that is starting or being restored.
    /// </summary>
    public class StartingGameArgs : EventArgs
    {
        public string ArenaId { get; private set; }
        public string GameId { get; private set; }

        public StartingGameArgs(string arenaId, string gameId)
        {
            ArenaId = arenaId;
            GameId = gameId;
        }
    }
}
