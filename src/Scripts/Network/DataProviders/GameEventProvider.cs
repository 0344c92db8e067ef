/*
 * Bridges the game event dispatcher and the socket client for word play. The constructor
 * subscribes to GameEventReceived and Dispose removes that subscription. An accepted word raises
 * PlayerScoreChanged, a rejected one is only logged, and RequestGameState or GameStateSync
 * messages record the game id. SubmitWord sends that remembered id together with the auth token
 * and the word. FirePlayersInitialized lets outside code raise PlayersInitialized.
 */
using System;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto;
using Assets.Scripts.Network.Client;
using UnityEngine;

namespace Assets.Scripts.Network.DataProviders
{
    public class GameEventProvider : IGameEventHandler, IGameDataProvider, IDisposable
    {
        private readonly IGWMClient _gwmClient;
        private readonly IGameEventDispatcher _gameEventDispatcher;
        private readonly IAuthService _authService;

        public event EventHandler PlayersInitialized;
        public event EventHandler<PlayerScoreChangedArgs> PlayerScoreChanged;
        
        /// <summary>
        /// Set only by state messages and null until the first one arrives, so words submitted
        /// earlier carry a null GameId.
        /// </summary>
        private string _gameId;
        
        public GameEventProvider(IGWMClient gwmClient, IGameEventDispatcher gameEventDispatcher, IAuthService authService)
        {
            _gwmClient = gwmClient;
            _gameEventDispatcher = gameEventDispatcher;
            _authService = authService;

            _gameEventDispatcher.GameEventReceived += OnGameEventReceived;
        }

        public void Dispose()
        {
            // Without this the dispatcher keeps a reference to the provider and goes on calling it
            // after disposal.
            _gameEventDispatcher.GameEventReceived -= OnGameEventReceived;
        }

        private void OnGameEventReceived(object sender, GameEventArgs e)
        {
            switch (e.Event.Event)
            {
                case EventCode.WordAccepted:
                    var submittedWord = e.Event.GetData<SubmitedWord>();
                    OnPlayerScoreChanged(new PlayerScoreChangedArgs(submittedWord));
                    break;
                
                case EventCode.WordRejected:
                    var submittedRejectedWord = e.Event.GetData<SubmitedWord>();
                    Debug.LogFormat("Server has rejected word = {0}", submittedRejectedWord.Word);
                    break;
                
                // Both codes carry a GameStateSyncDto and are handled alike; any other code falls
                // through unhandled.
                case EventCode.RequestGameState:
                case EventCode.GameStateSync:
                    var gameStateSync = e.Event.GetData<GameStateSyncDto>();
                    _gameId = gameStateSync.GameId;
                    break;
            }
        }
        
        public void SubmitWord(string word)
        {
            Debug.LogFormat("Sending word to socket: {0}, gameid = {1}", word, _gameId);
            // PlayerId is filled with the auth token, and GameId with whatever the last state
            // message set.
            _gwmClient.SendEvent(EventCode.SubmitWord, new SubmitedWord() { PlayerId = _authService.Token, Word = word, GameId = _gameId });
        }

        public void FirePlayersInitialized()
        {
            OnPlayersInitialized(EventArgs.Empty);
        }

        protected virtual void OnPlayersInitialized(EventArgs e)
        {
            PlayersInitialized?.Invoke(this, e);
        }
        
        protected virtual void OnPlayerScoreChanged(PlayerScoreChangedArgs e)
        {
            PlayerScoreChanged?.Invoke(this, e);
        }
    }
}
