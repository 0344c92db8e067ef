/*
 * Receiver for connection status changes and incoming event data.
 */
namespace Assets.Scripts.Network.Client
{
    public interface IPeer
    {
        void OnStatusChanged(ConnectionStatusCode connectionStatusCode);

        void OnEvent(EventData eventData);
    }
}
