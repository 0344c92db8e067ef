/*
 * Connection lifecycle states, implicitly numbered Connect = 0 through Exception = 3.
 */
namespace Assets.Scripts.Network.Client
{
    public enum ConnectionStatusCode
    {
        Connect,
        SessionStarted,
        Disconnect,
        Exception
    }
}
