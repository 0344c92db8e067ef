/*
 * Hands network callbacks over to Unity's frame loop. OnEvent and OnStatusChanged only enqueue
 * under a lock, and Update later dequeues and raises GameEventReceived and ConnectionStatusChanged
 * from the MonoBehaviour's update. Each frame delivers at most one event and at most one status
 * change. Bursts are therefore spread over several frames, in arrival order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Network.Client
{ 
    /// <summary>
    /// When the data is received, the class raises corresponding events
    /// </summary>
    public class GameEventDispatcher : MonoBehaviour, IPeer, IGameEventDispatcher
    {
        public event EventHandler<GameEventArgs> GameEventReceived;
        public event EventHandler<ConnectionStatusArgs> ConnectionStatusChanged;  
        
        #region IPeer implementation

        public void OnStatusChanged(ConnectionStatusCode connectionStatusCode)
        {
            Debug.LogFormat("connection status changed: {0}", connectionStatusCode);
            lock (_statusQueue)
            {
                _statusQueue.Enqueue(connectionStatusCode);
            }
        }

        public void OnEvent(EventData eventData)
        {
            // Null events are dropped here and never queued.
            if (eventData != null)
            {
                Debug.LogFormat("New event from socket: {0}", eventData.Event);
                lock (_eventQueue)
                {
                    _eventQueue.Enqueue(eventData);
                }
            }
        }
        #endregion

        /// <summary>
        /// Each queue is locked on its own instance, so the producer methods and Update never touch
        /// the same queue at the same time.
        /// </summary>
        private readonly Queue<EventData> _eventQueue = new Queue<EventData>();
        private readonly Queue<ConnectionStatusCode> _statusQueue = new Queue<ConnectionStatusCode>();
    
        private void Update()
        {
            // Only the dequeue happens inside the lock. The handler runs after the lock is
            // released, so other threads can keep enqueuing while subscribers run.
            EventData eventData = null;
            lock (_eventQueue)
            {
                if (_eventQueue.Count > 0)
                    eventData = _eventQueue.Dequeue();
            }
            if (eventData != null)
                OnGameEventReceived(new GameEventArgs(eventData));

            // Status changes are drained separately from events. Within one frame, a queued event
            // is raised before a queued status change, even if the status arrived first.
            ConnectionStatusCode? status = null;
            lock (_statusQueue)
            {
                if (_statusQueue.Count > 0)
                    status = _statusQueue.Dequeue();
            }
            if (status.HasValue)
                OnConnectionStatusChanged(new ConnectionStatusArgs(status.Value));
        }

        protected virtual void OnGameEventReceived(GameEventArgs e)
        {
            // Copying the delegate before the null check keeps a concurrent unsubscribe from
            // nulling it between the check and the call.
            EventHandler<GameEventArgs> handler = GameEventReceived;
            if (handler != null) 
            {
                handler(this, e);
            }
        }

        protected virtual void OnConnectionStatusChanged(ConnectionStatusArgs e)
        {
            EventHandler<ConnectionStatusArgs> handler = ConnectionStatusChanged;
            if (handler != null) 
            {
                handler(this, e);
            }
        }
    }
}
