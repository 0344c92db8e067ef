/*
 * One state request, with events for restoring a game, a player search or a playoff, and for state
 * sync. GetState itself returns nothing.
 */
using System;

namespace Assets.Scripts.Network.DataProviders
{
    public interface IGameStateSyncProvider : IGameDataProvider
    {
        void GetState();

        event EventHandler<GameStateReceivedArgs> GameProcessRestoring;

        event EventHandler PlayerSearchRestoring;

        event EventHandler<PlayoffStateSyncArgs> PlayoffRestoring;

        event EventHandler<GameStateReceivedArgs> GameStateSync;
    }
}
