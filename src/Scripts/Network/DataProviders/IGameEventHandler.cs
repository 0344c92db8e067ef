/*
 * Submits words and reports player score changes. It also pairs a PlayersInitialized event with
 * FirePlayersInitialized.
 */
using System;

namespace Assets.Scripts.Network.DataProviders
{
    public interface IGameEventHandler : IGameDataProvider
    {
        event EventHandler PlayersInitialized;

        void FirePlayersInitialized();

        event EventHandler<PlayerScoreChangedArgs> PlayerScoreChanged;

        void SubmitWord(string word);
    }
}
