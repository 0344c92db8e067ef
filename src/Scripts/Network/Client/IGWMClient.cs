/*
 * Connects, sends event codes with or without a typed payload, closes the connection, and exposes
 * a ping interval in seconds.
 */
namespace Assets.Scripts.Network.Client
{
    /// <summary>
    /// Web socket client interface.
    /// </summary>
    public interface IGWMClient
    {
        int PingIntervalSec { get; }

        void SendEvent(EventCode code);

        void SendEvent<T>(EventCode code, T data);

        void Connect();

        void CloseConnection();
    }
}
