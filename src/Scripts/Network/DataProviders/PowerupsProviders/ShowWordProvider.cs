/*
 * Handles the show-opponent-words power-up. It keeps the game id from state sync events, sends a
 * ShowWords use request from ActivateShowWords, and raises ShowWordsActivated when the server
 * acknowledges a ShowWords use. ShowWordsRequested is raised before the request is sent.
 */
using System;
using Assets.Scripts.Domain;
using Assets.Scripts.Network.Client;

namespace Assets.Scripts.Network.DataProviders.PowerupsProviders
{
    public class ShowWordProvider : IShowOpponentWordProvider, IGameDataProvider
    {
        private readonly IGWMClient _gwmClient;
        private readonly IGameEventDispatcher _gameEventDispatcher;
        private string _gameId;

        public event EventHandler ShowWordsRequested;
        public event EventHandler<ShowWordsActivatedArgs> ShowWordsActivated;

        public ShowWordProvider(
            IGWMClient gwmClient,
            IGameEventDispatcher gameEventDispatcher)
        {
            _gwmClient = gwmClient;
            _gameEventDispatcher = gameEventDispatcher;
            // Handlers run whenever the dispatcher raises events from its frame update.
            _gameEventDispatcher.GameEventReceived += OnGameEventReceived;
        }

        private void OnGameEventReceived(object sender, GameEventArgs e)
        {
            switch (e.Event.Event)
            {
                // Only the game id of the sync payload is kept, for the next use request.
                case EventCode.RequestGameState:
                case EventCode.GameStateSync:
                    _gameId = e.Event.GetData<Domain.Dto.GameStateSyncDto>().GameId;
                    break;
                case EventCode.AckUsePowerUp:
                    var result = e.Event.GetData<UsedPowerUpResult>();
                    // Acknowledgements for other power-ups share this event code and are filtered
                    // out by type.
                    if (result.PowerUp == PowerUp.ShowWords)
                        OnShowWordsActivated(new ShowWordsActivatedArgs());
                    break;
            }
        }

        /// <summary>
        /// Sends the last synced game id, which is null until a sync event has arrived.
        /// </summary>
        public void ActivateShowWords()
        {
            OnShowWordsRequested(EventArgs.Empty);
            _gwmClient.SendEvent(EventCode.RequestUsePowerUp, new UsedPowerUp
            {
                PowerUp = PowerUp.ShowWords,
                GameId = _gameId
            });
        }

        protected virtual void OnShowWordsRequested(EventArgs e)
        {
            EventHandler handler = ShowWordsRequested;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnShowWordsActivated(ShowWordsActivatedArgs e)
        {
            EventHandler<ShowWordsActivatedArgs> handler = ShowWordsActivated;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }

    /// <summary>
    /// Empty arguments: the activation itself is the whole signal.
    /// </summary>
    public class ShowWordsActivatedArgs : EventArgs
    {
        public ShowWordsActivatedArgs() { }
    }
}
