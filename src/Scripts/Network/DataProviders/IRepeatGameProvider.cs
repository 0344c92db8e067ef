/*
 * Game provider that reports players becoming ready for a restart or canceling it.
 */
using System;

namespace Assets.Scripts.Network.DataProviders
{
    public interface IRepeatGameProvider : IGameDataProvider
    {
        event EventHandler<PlayerRestartArgs> PlayerReadyToRestart;

        event EventHandler<PlayerRestartArgs> PlayerCanceledRestart;
    }
}
