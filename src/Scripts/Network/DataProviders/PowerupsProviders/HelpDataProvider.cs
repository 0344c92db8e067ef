/*
 * Handles the help power-up. It tracks the game id from state sync events, sends a Help use
 * request from ActivateHelpWord, and raises HelpWordActivated when the server acknowledges a Help
 * use. HelpWordRequested fires before the request goes out.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Network.Client;
using System;


namespace Assets.Scripts.Network.DataProviders.PowerupsProviders
{
    public class HelpDataProvider : IHelpEventHandler, IGameDataProvider
    {
        private readonly IGWMClient _gwmClient;
        private readonly IGameEventDispatcher _gameEventDispatcher;
        private string _gameId;

        public event EventHandler HelpWordRequested;
        public event EventHandler<HelpWordArgs> HelpWordActivated;

        public HelpDataProvider(
            IGWMClient gwmClient, 
            IGameEventDispatcher gameEventDispatcher) 
        {
            _gwmClient = gwmClient;
            _gameEventDispatcher = gameEventDispatcher;
            _gameEventDispatcher.GameEventReceived += OnGameEventReceived;
        }

        private void OnGameEventReceived(object sender, GameEventArgs e)
        {
            switch (e.Event.Event)
            {
                // RequestGameState and GameStateSync both carry a GameStateSyncDto, and only its
                // game id is kept.
                case EventCode.RequestGameState:
                case EventCode.GameStateSync:
                    _gameId = e.Event.GetData<Domain.Dto.GameStateSyncDto>().GameId;
                    break;
                case EventCode.AckUsePowerUp:
                    var result = e.Event.GetData<UsedPowerUpResult>();
                    // The args carry an empty string; no word is taken from the acknowledgement
                    // here.
                    if (result.PowerUp == PowerUp.Help)
                        OnHelpWordActivated(new HelpWordArgs(string.Empty));
                    break;
            }
        }

        /// <summary>
        /// Raises the request event first, then sends the game id from the last sync, which is null
        /// if none has arrived.
        /// </summary>
        public void ActivateHelpWord()
        {
            OnHelpWordRequested(EventArgs.Empty);
            _gwmClient.SendEvent(EventCode.RequestUsePowerUp, new UsedPowerUp
            { 
                GameId = _gameId,
                PowerUp = PowerUp.Help 
            });
        }

        protected virtual void OnHelpWordRequested(EventArgs e)
        {
            EventHandler handler = HelpWordRequested;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnHelpWordActivated(HelpWordArgs e)
        {
            EventHandler<HelpWordArgs> handler = HelpWordActivated;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }

    /// <summary>
    /// Arguments for HelpWordActivated. When raised by HelpDataProvider, Word is empty.
    /// </summary>
    public class HelpWordArgs : EventArgs
    {
        public string Word { get; private set; }

        public HelpWordArgs(string word)
        {
            Word = word;
        }
    }
}
