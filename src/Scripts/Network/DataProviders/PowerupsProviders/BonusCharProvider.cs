/*
 * Handles the bonus-character power-up. It keeps the game id from state sync events, sends a use
 * request when ActivateBonusChar is called, and raises BonusCharActivated with the character
 * returned in the server's acknowledgement. BonusCharRequested fires before the request is sent,
 * so listeners can react without waiting for the server.
 */
using System;
using Assets.Scripts.Domain;
using Assets.Scripts.Network.Client;

namespace Assets.Scripts.Network.DataProviders.PowerupsProviders
{
    public class BonusCharProvider : IBonusCharDataProvider, IGameDataProvider
    {
        private readonly IGWMClient _gwmClient;
        private readonly IGameEventDispatcher _gameEventDispatcher;

        private string _gameId;

        public event EventHandler BonusCharRequested;
        public event EventHandler<BonusCharActivatedArgs> BonusCharActivated;

        public BonusCharProvider(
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
            // Only sync events and BonusChar acknowledgements matter here. Acknowledgements for
            // other power-ups share the code and are ignored.
            switch (e.Event.Event)
            {
                case EventCode.RequestGameState:
                case EventCode.GameStateSync:
                    _gameId = e.Event.GetData<Domain.Dto.GameStateSyncDto>().GameId;
                    break;
                case EventCode.AckUsePowerUp:
                    var result = e.Event.GetData<UsedPowerUpResult>();
                    if (result.PowerUp == PowerUp.BonusChar)
                        OnBonusCharActivated(new BonusCharActivatedArgs(result.BonusCharacter));
                    break;
            }
        }

        /// <summary>
        /// Sends the last synced game id, which is null until a sync event has arrived.
        /// </summary>
        public void ActivateBonusChar()
        {
            OnBonusCharRequested(EventArgs.Empty);
            _gwmClient.SendEvent(EventCode.RequestUsePowerUp, new UsedPowerUp
            {
                PowerUp = PowerUp.BonusChar,
                GameId = _gameId
            });
        }

        protected virtual void OnBonusCharRequested(EventArgs e)
        {
            EventHandler handler = BonusCharRequested;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnBonusCharActivated(BonusCharActivatedArgs e)
        {
            EventHandler<BonusCharActivatedArgs> handler = BonusCharActivated;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }

    /// <summary>
    /// Carries the bonus character taken from the acknowledgement's BonusCharacter.
    /// </summary>
    public class BonusCharActivatedArgs : EventArgs
    {
        public char Value { get; private set; }

        public BonusCharActivatedArgs(char value)
        {
            Value = value;
        }
    }
}
