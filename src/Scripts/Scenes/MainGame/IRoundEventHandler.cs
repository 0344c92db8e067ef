/*
 * Game and round lifecycle events: game start and stop, round start and finish, and waiting until
 * all are ready.
 */
using System;

namespace Assets.Scripts.Scenes.MainGame
{
    public interface IRoundEventHandler
    {
        event EventHandler<StartRoundArgs> RoundStart;

        event EventHandler<FinishRoundArgs> RoundFinish;

        event EventHandler<WaitForRoundStartArgs> WaitForAllReady;

        event EventHandler<StartGameArgs> StartGame;

        event EventHandler<StopGameArgs> StopGame;
    }
}
