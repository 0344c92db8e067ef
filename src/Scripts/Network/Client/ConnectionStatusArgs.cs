/*
 * Event payload carrying a connection status code and, optionally, the exception behind it. The
 * single-argument constructor leaves Exception null, and that is the form GameEventDispatcher
 * raises.
 */
using System;

namespace Assets.Scripts.Network.Client
{
    /// <summary>
    /// creates args containing status and exception.
    /// </summary>
    public class ConnectionStatusArgs : EventArgs
    {
        public ConnectionStatusArgs(ConnectionStatusCode statusCode, Exception exception) 
        {
            StatusCode = statusCode;
            Exception = exception;
        }

        public ConnectionStatusArgs(ConnectionStatusCode statusCode) 
        {
            StatusCode = statusCode;
        }

        public ConnectionStatusCode StatusCode { get; private set; }
        public Exception Exception { get; private set; }
    }
}
