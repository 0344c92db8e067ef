/*
 * Requests a connection, with readiness signalled through the ConnectionReady event.
 */
using System;

namespace Assets.Scripts.Network
{
    public interface IConnectionManager
    {
        event EventHandler ConnectionReady;

        void GetConnection();
    }
}
