/*
 * Turns peer callbacks into events: status codes become ConnectionStatusChanged and incoming game
 * events become GameEventReceived. The events are raised synchronously on the calling thread
 * before the call returns.
 */
using System;

namespace Assets.Scripts.Network.Client
{
    public class SyncEventDispatcher : IGameEventDispatcher, IPeer
    {
        public event EventHandler<GameEventArgs> GameEventReceived;
        public event EventHandler<ConnectionStatusArgs> ConnectionStatusChanged;

        public void OnStatusChanged(ConnectionStatusCode connectionStatusCode)
        {
            OnConnectionStatusChanged(new ConnectionStatusArgs(connectionStatusCode));
        }
        public void OnEvent(EventData eventData)
        {
            OnGameEventReceived(new GameEventArgs(eventData));
        }

        protected virtual void OnGameEventReceived(GameEventArgs e)
        {
            // The local copy keeps an unsubscribe between the null check and the call from leaving
            // a null delegate.
            var handler = GameEventReceived;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnConnectionStatusChanged(ConnectionStatusArgs e)
        {
            var handler = ConnectionStatusChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
