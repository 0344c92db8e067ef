/*
 * Exposes the current level, with events for receiving it and for reaching a new one.
 */
using System;

namespace Assets.Scripts.Network
{
    public interface ILevelUpService
    {
        event EventHandler CurrentLevelReceived;

        event EventHandler<NewLevelReachedArgs> NewLevelReached;

        int CurrentLevel { get; }
    }
}
