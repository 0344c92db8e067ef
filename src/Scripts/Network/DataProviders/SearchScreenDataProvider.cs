/*
 * Drives the matchmaking and private-room screen by sending room and search commands through the
 * GWM client and turning incoming game events into typed events. CreatePrivateGame,
 * JoinPrivateGame and StartGame first ask the connection manager for a connection. They send their
 * command only from a one-shot ConnectionReady handler and keep their arguments in fields until
 * then. StartPrivateGame and LeaveRoom send at once without waiting. Incoming events arrive
 * through the dispatcher subscription made in the constructor and removed by Dispose.
 */
using System;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Scenes.MainGame;

namespace Assets.Scripts.Network.DataProviders
{
    public class SearchScreenDataProvider : ISearchScreenDataProvider
    {
        #region Fields

        private readonly IConnectionManager _connectionManager;
        private readonly IGWMClient _gwmClient;
        private readonly IGameEventDispatcher _gameEventDispatcher;

        /// <summary>
        /// These fields hold the arguments between StartGame or JoinPrivateGame and the matching
        /// ConnectionReady handler. A second call before the connection is ready overwrites them,
        /// so the later values are the ones sent.
        /// </summary>
        private string _gameId;
        private string _arenaId;
        private string _roomCodeToJoin;

        #endregion

        #region Events

        public event EventHandler<PlayoffStateSyncArgs> PlayoffStateSync;
        public event EventHandler<GameStartingArgs> StartSearchPlayers;
        public event EventHandler<SearchFinishedArgs> StopSearchPlayers;
        public event EventHandler<PlayerConnectedArgs> GamePlayerConnected;
        public event EventHandler GameStarting;
        public event EventHandler<LeaveRoomAckArgs> LeaveRoomAck;
        public event EventHandler<PlayerLeftRoomArgs> PlayerLeftRoom;
        public event EventHandler<RoomErrorArgs> JoinRoomError;
        public event EventHandler<RoomErrorArgs> StartRoomError;

        #endregion

        #region Constructors

        public SearchScreenDataProvider(IConnectionManager connectionManager, IGWMClient gwmClient, IGameEventDispatcher gameEventDispatcher)
        {
            _connectionManager = connectionManager;
            _gwmClient = gwmClient;

            _gameEventDispatcher = gameEventDispatcher;
            _gameEventDispatcher.GameEventReceived += OnGameEventReceived;
        }

        #endregion

        #region Implementation of IDisposable

        public void Dispose()
        {
            // After this call the provider forwards no more game events. ConnectionReady handlers
            // still waiting are not removed here.
            _gameEventDispatcher.GameEventReceived -= OnGameEventReceived;
        }

        #endregion

        #region Event handlers

        private void OnGameEventReceived(object sender, GameEventArgs e)
        {
            // Each event code reads its own payload type; codes not listed here are ignored.
            switch (e.Event.Event)
            {
                case EventCode.PlayoffStateSync:
                    {
                        var state = e.Event.GetData<PlayoffStateSyncDto>();
                        OnPlayoffStateSync(new PlayoffStateSyncArgs(state));
                        break;
                    }
                case EventCode.StartSearchPlayers:
                    // StartSearchPlayers and GameStarting both use GameStartingArgs, but only this
                    // one carries a game description.
                    OnStartSearchPlayers(new GameStartingArgs(e.Event.GetData<GameDescription>()));
                    break;
                case EventCode.GamePlayerConnected:
                    OnGamePlayerConnected(new PlayerConnectedArgs(e.Event.GetData<GamePlayerInfo>()));
                    break;
                case EventCode.GameStateSync:
                    {
                        // GameStarting fires only when the synced state is past Init; a sync still
                        // in Init is ignored.
                        if (new GameTimeLineDetector(e.Event.GetData<GameStateSyncDto>()).CurrentState != ClientGameState.Init)
                            OnGameStarting(new GameStartingArgs(null));
                        break;
                    }
                case EventCode.StopSearchPlayers:
                    OnStopSearchPlayers(new SearchFinishedArgs(e.Event.GetData<GameDescription>()));
                    break;
                case EventCode.AckLeaveRoom:
                    OnLeaveRoomAck(new LeaveRoomAckArgs(e.Event.GetData<LeaveRoomAck>()));
                    break;
                case EventCode.PlayerLeftRoom:
                    OnPlayerLeftRoom(new PlayerLeftRoomArgs(e.Event.GetData<LeftPlayerInfo>()));
                    break;
                case EventCode.JoinRoomError:
                    OnJoinRoomError(new RoomErrorArgs(e.Event.GetData<RoomErrorInfo>()));
                    break;
                case EventCode.StartRoomError:
                    OnStartRoomError(new RoomErrorArgs(e.Event.GetData<RoomErrorInfo>()));
                    break;
            }
        }

        #endregion

        #region Implementation of ISearchScreenDataProvider

        public void CreatePrivateGame()
        {
            // The handler is attached before GetConnection so it is in place whenever readiness is
            // reported, including during that call.
            _connectionManager.ConnectionReady += OnConnectionReadyForStartPrivateGame;
            _connectionManager.GetConnection();
        }

        private void OnConnectionReadyForStartPrivateGame(object sender, EventArgs e)
        {
            // Detaching first makes the handler one-shot, so a later ConnectionReady does not send
            // the command again.
            _connectionManager.ConnectionReady -= OnConnectionReadyForStartPrivateGame;
            _gwmClient.SendEvent(EventCode.CreatePrivateRoom);
        }

        public void JoinPrivateGame(string roomCode)
        {
            _roomCodeToJoin = roomCode;
            _connectionManager.ConnectionReady += OnConnectionReadyForJoinPrivateGame;
            _connectionManager.GetConnection();
        }

        private void OnConnectionReadyForJoinPrivateGame(object sender, EventArgs e)
        {
            _connectionManager.ConnectionReady -= OnConnectionReadyForJoinPrivateGame;

            // Uses the room code stored by the latest JoinPrivateGame call.
            var request = new JoinPrivateRoomRequest { RoomCode = _roomCodeToJoin };
            _gwmClient.SendEvent(EventCode.JoinPrivateRoom, request);
        }

        /// <summary>
        /// Sent immediately; unlike CreatePrivateGame and JoinPrivateGame, this does not request a
        /// connection first.
        /// </summary>
        public void StartPrivateGame(string roomCode)
        {
            var request = new StartPrivateRoomRequest { RoomCode = roomCode };
            _gwmClient.SendEvent(EventCode.StartPrivateRoom, request);
        }

        public void StartGame(string gameId, string arenaId)
        {
            _gameId = gameId;
            _arenaId = arenaId;
            // Calling StartGame twice before the connection is ready attaches the handler twice,
            // since each += adds another subscription.
            _connectionManager.ConnectionReady += OnConnectionReadyForStartGame;
            _connectionManager.GetConnection();
        }

        private void OnConnectionReadyForStartGame(object sender, EventArgs e)
        {
            _connectionManager.ConnectionReady -= OnConnectionReadyForStartGame;

            // Reads the ids stored by the most recent StartGame call.
            var request = new SearchPlayersRequest {ArenaId = _arenaId, GameId = _gameId};
            _gwmClient.SendEvent(EventCode.SearchPlayersRequest, request);
        }

        /// <summary>
        /// Like StartPrivateGame, this is sent directly. The reply arrives later as an AckLeaveRoom
        /// event and is raised as LeaveRoomAck.
        /// </summary>
        public void LeaveRoom(string gameId, string arenaId)
        {
            var leaveRoomRequest = new LeaveRoomRequest
            {
                GameId = gameId,
                ArenaId = arenaId
            };
            _gwmClient.SendEvent(EventCode.RequestLeaveRoom, leaveRoomRequest);
        }

        #endregion

        #region Event dispatcher

        protected virtual void OnPlayoffStateSync(PlayoffStateSyncArgs e)
        {
            PlayoffStateSync?.Invoke(this, e);
        }

        protected virtual void OnStartSearchPlayers(GameStartingArgs e)
        {
            StartSearchPlayers?.Invoke(this, e);
        }

        protected virtual void OnGamePlayerConnected(PlayerConnectedArgs e)
        {
            GamePlayerConnected?.Invoke(this, e);
        }

        /// <summary>
        /// Raised from GameStateSync with GameStartingArgs(null), so handlers receive args with no
        /// game description.
        /// </summary>
        protected virtual void OnGameStarting(GameStartingArgs e)
        {
            GameStarting?.Invoke(this, e);
        }

        protected virtual void OnLeaveRoomAck(LeaveRoomAckArgs e)
        {
            LeaveRoomAck?.Invoke(this, e);
        }

        protected virtual void OnPlayerLeftRoom(PlayerLeftRoomArgs e)
        {
            PlayerLeftRoom?.Invoke(this, e);
        }

        protected virtual void OnStopSearchPlayers(SearchFinishedArgs e)
        {
            StopSearchPlayers?.Invoke(this, e);
        }

        protected virtual void OnJoinRoomError(RoomErrorArgs e)
        {
            JoinRoomError?.Invoke(this, e);
        }

        protected virtual void OnStartRoomError(RoomErrorArgs e)
        {
            StartRoomError?.Invoke(this, e);
        }

        #endregion
    }
}
