/*
 * A Unity component that asks the server for the current game state and turns incoming state
 * messages into restore and sync events. Zenject calls Init to inject dependencies and subscribe
 * to the dispatcher, and OnDestroy removes that subscription. GetState waits for a ready
 * connection and then sends RequestGameState, naming the last selected arena when there is one.
 * Replies come back through GameEventReceived, which wraps each GameStateSyncDto in a
 * GameTimeLineDetector. RequestGameState replies raise GameProcessRestoring and pushed syncs raise
 * GameStateSync; player-search and playoff messages raise their own restore events.
 */
using System;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.Scenes.MainGame;
using Zenject;
using UnityEngine;


namespace Assets.Scripts.Network.DataProviders
{
    public class GameStateReceiver : MonoBehaviour, IGameStateSyncProvider, IGameDataProvider
    {
        private IGWMClient _gwmClient;
        private IGameEventDispatcher _gameEventDispatcher;
        private IConnectionManager _connectionManager;
        private IGameController _gameController;


        [Inject]
        void Init(IGWMClient gwmClient, IGameEventDispatcher gameEventDispatcher, IConnectionManager connectionManager, IGameController gameController)
        {
             _gameController = gameController;
             _connectionManager = connectionManager;
            _gameEventDispatcher = gameEventDispatcher;
            _gwmClient = gwmClient;
            _gameEventDispatcher.GameEventReceived += GameEventReceived;
        }
        private void OnDestroy()
        {
            _gameEventDispatcher.GameEventReceived -= GameEventReceived;
        }
        private void OnConnectionReady(object sender, EventArgs e)
        {
            // Unsubscribing first means one GetState call sends one request, even if
            // ConnectionReady fires again later.
            _connectionManager.ConnectionReady -= OnConnectionReady;
            // Only a null arena id counts as no selection; in that case the request goes out
            // without parameters.
            if (_gameController.LastSelectedArenaId != null)
            {
                var gameArenaParams = new RequestGameStateParams() { ArenaId = _gameController.LastSelectedArenaId };
                _gwmClient.SendEvent(EventCode.RequestGameState, gameArenaParams);
                // Returning here stops the parameterless request below from also being sent.
                return;
            }
            _gwmClient.SendEvent(EventCode.RequestGameState);

        }
        void GameEventReceived(object sender, GameEventArgs args)
        {
            switch (args.Event.Event)
            {
                case EventCode.StartSearchPlayers:
                    Debug.Log("PlayerSearchRestoring");
                    OnPlayerSearchRestoring();
                    break;
            
                // The reply to our own RequestGameState is treated as a restore, while the
                // GameStateSync case below raises the ordinary sync event for the same payload
                // type.
                case EventCode.RequestGameState:
                    var requestGameState = args.Event.GetData<GameStateSyncDto>();
                    var requestGameTimeLine = new GameTimeLineDetector(requestGameState);
                    Debug.Log("GameProcessRestoring: " + requestGameTimeLine.CurrentState);
                    OnGameProcessRestoring(new GameStateReceivedArgs(requestGameState, requestGameTimeLine));
                    break;
                
                case EventCode.GameStateSync:
                    var syncGameState = args.Event.GetData<GameStateSyncDto>();
                    var syncGameTimeLine = new GameTimeLineDetector(syncGameState);
                    Debug.Log("GameStateSync: " + syncGameTimeLine.CurrentState);
                    OnGameStateSync(new GameStateReceivedArgs(syncGameState, syncGameTimeLine));
                    break;
                    
                case EventCode.PlayoffStateSync:
                    var playoffState = args.Event.GetData<PlayoffStateSyncDto>();

                    // Only a reconnect with no active game raises PlayoffRestoring; for example,
                    // IsReconnect true with IsActiveGame true raises nothing.
                    if (playoffState.IsReconnect && !playoffState.IsActiveGame)
                        OnPlayoffRestoring(new PlayoffStateSyncArgs(playoffState));

                    break;
                    
                // Other event codes are ignored.
                default:
                    return;
            }
        }
        
        public void GetState()
        {
            Debug.LogWarning("------------------ STATE REQUEST RUNNING ---------------------");
            // Subscribing before GetConnection ensures a ConnectionReady raised during that call
            // is not missed.
            _connectionManager.ConnectionReady += OnConnectionReady;
            _connectionManager.GetConnection();
        }

        public event EventHandler<GameStateReceivedArgs> GameStateSync;
        public event EventHandler<GameStateReceivedArgs> GameProcessRestoring;
        public event EventHandler PlayerSearchRestoring;
        public event EventHandler<PlayoffStateSyncArgs> PlayoffRestoring;
        
        protected virtual void OnGameStateSync(GameStateReceivedArgs e)
        {
            GameStateSync?.Invoke(this, e);
        }

        protected virtual void OnGameProcessRestoring(GameStateReceivedArgs e)
        {
            GameProcessRestoring?.Invoke(this, e);
        }

        protected virtual void OnPlayerSearchRestoring()
        {
            PlayerSearchRestoring?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnPlayoffRestoring(PlayoffStateSyncArgs e)
        {
            PlayoffRestoring?.Invoke(this, e);
        }
    }
}
