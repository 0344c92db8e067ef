/*
 * Event arguments that wrap one received EventData for GameEventReceived subscribers.
 */
using System;

namespace Assets.Scripts.Network.Client
{
    public class GameEventArgs : EventArgs
    {
        public EventData Event { get; private set; }

        public GameEventArgs(EventData @event)
        {
            Event = @event;
        }
    }
}
