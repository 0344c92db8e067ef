/*
 * Opens a connection through the client, reuses it while a session is up, and tells listeners
 * through ConnectionReady once a session has started. It remembers the latest status from the
 * dispatcher. If a session has already started, GetConnection raises ConnectionReady at once;
 * otherwise it calls Connect and waits for SessionStarted. The connection is closed when the game
 * state returns to Init, when the application pauses, or when the lobby is activated.
 */
using System;
using Assets.Scripts.Errors;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.Scenes.MainGame;
using Assets.Scripts.Utils;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Network
{
    [UsedImplicitly]
    public class ConnectionManager : IDisposable, IConnectionManager
    {
        private readonly IGWMClient _gwmClient;
        private readonly IGameEventDispatcher _gameEventDispatcher;
        private readonly IErrorService _errorService;
        private readonly IGameController _gameController;
        private readonly IPauseStateProvider _pauseStateProvider;
        private readonly IGameStateSyncProvider _syncProvider;

        /// <summary>
        /// Starts as Disconnect, so the first GetConnection always calls Connect. Each dispatcher
        /// status updates it, and each close resets it.
        /// </summary>
        private ConnectionStatusCode _lastConnectionState = ConnectionStatusCode.Disconnect;

        public ConnectionManager(IGWMClient gwmClient,
            IGameEventDispatcher gameEventDispatcher,
            IErrorService errorService,
            IGameController gameController,
            IPauseStateProvider pauseStateProvider,
            IGameStateSyncProvider syncProvider)
        {
            _syncProvider = syncProvider;
            _pauseStateProvider = pauseStateProvider;
            _gameController = gameController;
            _errorService = errorService;
            _gameEventDispatcher = gameEventDispatcher;
            _gwmClient = gwmClient;
            
            // Dispose removes every subscription made here. The dispatcher subscription keeps
            // _lastConnectionState current for GetConnection.
            _syncProvider.GameStateSync += OnStateReceived;
            _pauseStateProvider.ApplicationPause += OnPauseStatusChanged;
            _gameController.LobbyActivated += OnLobbyActivated;
            _gameEventDispatcher.ConnectionStatusChanged += OnConnectionStatusChanged;
        }

        public event EventHandler ConnectionReady;

        public void Dispose()
        {
            _syncProvider.GameStateSync -= OnStateReceived;
            _pauseStateProvider.ApplicationPause -= OnPauseStatusChanged;
            _gameController.LobbyActivated -= OnLobbyActivated;
            _gameEventDispatcher.ConnectionStatusChanged -= OnConnectionStatusChanged;
        }

        private void OnStateReceived(object sender, GameStateReceivedArgs e)
        {
            if (e.GameState.CurrentState == ClientGameState.Init)
            {
                InternalCloseConnection();
            }
        }

        private void OnPauseStatusChanged(object sender, ApplicationPauseArgs e)
        {
            if (e.IsPause)
            {
                InternalCloseConnection();
            }
        }

        private void OnLobbyActivated(object sender, EventArgs eventArgs)
        {
            InternalCloseConnection();
        }

        private void InternalCloseConnection()
        {            
            // The state is reset before closing, so a later GetConnection does not treat an old
            // SessionStarted as a live session and skip Connect.
            _lastConnectionState = ConnectionStatusCode.Disconnect;
            _gwmClient.CloseConnection();
        }

        private void OnConnectionStatusChanged(object sender, ConnectionStatusArgs e)
        {
            _lastConnectionState = e.StatusCode;
        }


        /// <summary>
        /// Subscribe to ConnectionReady before calling this. If a session has already started, the
        /// event is raised before this method returns.
        /// </summary>
        public void GetConnection()
        {
            Debug.LogFormat("GetConnectionInfo: current state = {0}", _lastConnectionState);
            if (_lastConnectionState == ConnectionStatusCode.SessionStarted)
            {
                OnConnectionReady();
                return;
            }

            // This listener removes itself only when SessionStarted arrives. Any other status
            // leaves it subscribed.
            _gameEventDispatcher.ConnectionStatusChanged += OnStatusChangedAfterConnectionRequest;
            _gwmClient.Connect();
        }


        private void OnStatusChangedAfterConnectionRequest(object sender, ConnectionStatusArgs e)
        {
            switch (e.StatusCode)
            {
                case ConnectionStatusCode.SessionStarted:
					_gameEventDispatcher.ConnectionStatusChanged -= OnStatusChangedAfterConnectionRequest;
                    OnConnectionReady();
                    break;

                // A failed connect is reported with the exception's message, or with an empty
                // message when the args carry no exception. The listener stays subscribed.
                case ConnectionStatusCode.Exception:
                    _errorService.RegisterError(
                        new Errors.Exceptions.ClientException("Connection manager",
                            string.Format("Open connection failed with message: {0}",
                                e.Exception != null ? e.Exception.Message : string.Empty)), true);
                    break;
            }
        }

        protected virtual void OnConnectionReady()
        {
            // Copying the event to a local means the null check and the call use the same
            // delegate, even if a handler unsubscribes in between.
            var handler = ConnectionReady;
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }
}
