/*
 * Listens to the game event stream for rematch replies and re-raises them as typed events carrying
 * the player's id. An AckRevenge event becomes PlayerReadyToRestart, a CancelRevenge event becomes
 * PlayerCanceledRestart, and every other event code is ignored. The subscription is made in the
 * constructor and is not removed in this class, so the provider keeps receiving events while the
 * dispatcher holds the handler.
 */
using System;
using Assets.Scripts.Domain;
using Assets.Scripts.Network.Client;

namespace Assets.Scripts.Network.DataProviders
{
    public class RepeatGameProvider : IRepeatGameProvider
    {
        #region Fields

        private readonly IGameEventDispatcher _gameEventDispatcher;

        #endregion

        #region Events

        public event EventHandler<PlayerRestartArgs> PlayerReadyToRestart;
        public event EventHandler<PlayerRestartArgs> PlayerCanceledRestart;

        #endregion

        #region Constructors

        public RepeatGameProvider(IGameEventDispatcher gameEventDispatcher)
        {
            _gameEventDispatcher = gameEventDispatcher;
            _gameEventDispatcher.GameEventReceived += OnGameEventReceived;
        }

        #endregion

        private void OnGameEventReceived(object sender, GameEventArgs e)
        {
            // Both cases read the payload as GamePlayerInfo and forward only its PlayerId.
            switch (e.Event.Event)
            {
                case EventCode.AckRevenge:
                    {
                        var data = e.Event.GetData<GamePlayerInfo>();
                        OnPlayerReadyToRestart(new PlayerRestartArgs(data.PlayerId));
                        break;
                    }
                case EventCode.CancelRevenge:
                    {
                        var data = e.Event.GetData<GamePlayerInfo>();
                        OnPlayerCanceledRestart(new PlayerRestartArgs(data.PlayerId));
                        break;
                    }
            }
        }

        protected virtual void OnPlayerReadyToRestart(PlayerRestartArgs e)
        {
            PlayerReadyToRestart?.Invoke(this, e);
        }

        protected virtual void OnPlayerCanceledRestart(PlayerRestartArgs e)
        {
            PlayerCanceledRestart?.Invoke(this, e);
        }
    }
}
