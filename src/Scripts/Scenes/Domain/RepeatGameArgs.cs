using Assets.Scripts.Domain;

namespace Assets.Scripts.Scenes.Domain
{
    /// <summary>
    /// A starting game that repeats the last one, with the players it is repeated for.
    /// </summary>
    public class RepeatGameArgs : StartingGameArgs
    {
        public GamePlayerInfo[] Players { get; private set; }

        public RepeatGameArgs(string arenaId, string gameId, GamePlayerInfo[] players)
            : base(arenaId, gameId)
        {
            Players = players;
        }
    }
}
