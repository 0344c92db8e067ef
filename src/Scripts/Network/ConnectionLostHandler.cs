using System;
using Assets.Scripts.Network.Client;

namespace Assets.Scripts.Network
{
    /// <summary>
    /// Reports a lost connection: a game socket that breaks off (an error or an abnormal close) or a caller that
    /// gave up waiting for data. ErrorHandler shows the restart dialog on ConnectionLost.
    /// </summary>
    public class ConnectionLostHandler : IDisposable
    {
        private readonly IGameEventDispatcher _gameEventDispatcher;

        public event EventHandler ConnectionLost;

        public ConnectionLostHandler(IGameEventDispatcher gameEventDispatcher)
        {
            _gameEventDispatcher = gameEventDispatcher;
            _gameEventDispatcher.ConnectionStatusChanged += OnConnectionStatusChanged;
        }

        public void Dispose()
        {
            _gameEventDispatcher.ConnectionStatusChanged -= OnConnectionStatusChanged;
        }

        public void NotifyConnectionLost()
        {
            UnityEngine.Debug.Log("ConnectionLostHandler: connection lost");
            ConnectionLost?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The client's own closes only report Disconnect; Exception means the socket broke.
        /// </summary>
        private void OnConnectionStatusChanged(object sender, ConnectionStatusArgs e)
        {
            if (e.StatusCode == ConnectionStatusCode.Exception)
            {
                NotifyConnectionLost();
            }
        }
    }
}
