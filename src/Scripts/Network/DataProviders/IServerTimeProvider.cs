/*
 * Requests server time, reports it through an event, and exposes a UTC value.
 */
using System;

namespace Assets.Scripts.Network.DataProviders
{
    public interface IServerTimeProvider : IApiDataProvider
    {
        void GetServerTime();

        event EventHandler<ServerTimeReceivedArgs> ServerTimeReceived;

        DateTime ServerTimeUtc { get; }
    }
}
