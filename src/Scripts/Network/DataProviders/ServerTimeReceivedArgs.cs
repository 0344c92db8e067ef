/*
 * Event data ServerTimeProvider raises after each answer, holding the received ServerTimeDto as
 * is, not the offset-corrected time.
 */
using System;
using Assets.Scripts.Domain.Dto;

namespace Assets.Scripts.Network.DataProviders
{
    /// <summary>
    /// Carries the server's current time.
    /// </summary>
    public class ServerTimeReceivedArgs : EventArgs
    {
        public ServerTimeDto Time { get; private set; }

        public ServerTimeReceivedArgs(ServerTimeDto time)
        {
            Time = time;
        }
    }
}
