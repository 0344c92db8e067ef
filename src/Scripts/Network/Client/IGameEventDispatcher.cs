using System;

namespace Assets.Scripts.Network.Client
{
    /// <summary>
    /// Common interface for event dispatchers.
    /// </summary>
    public interface IGameEventDispatcher
    {
        /// <summary>
        /// Raised for each event received from the server.
        /// </summary>
        event EventHandler<GameEventArgs> GameEventReceived;

        /// <summary>
        /// Raised on connect, session start, disconnect and exceptions.
        /// </summary>
        event EventHandler<ConnectionStatusArgs> ConnectionStatusChanged;
    }
}
