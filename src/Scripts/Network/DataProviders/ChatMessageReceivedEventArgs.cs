/*
 * Wraps a received chat message as event data, fixed at construction for handlers to read.
 */
using System;
using Assets.Scripts.Domain;

namespace Assets.Scripts.Network.DataProviders
{
    public class ChatMessageReceivedEventArgs : EventArgs
    {
        public ChatMessageReceivedEventArgs(ChatMessage message)
        {
            this.Message = message;
        }

        /// <summary>
        /// Only the constructor assigns this, passing the given message through unchecked.
        /// </summary>
        public ChatMessage Message { get; private set; }
    }
}
