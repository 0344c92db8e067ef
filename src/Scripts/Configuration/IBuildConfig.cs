/*
 * Read-only build settings: web services and game server base URLs, and an API key.
 */
namespace Assets.Scripts.Configuration
{
    public interface IBuildConfig
    {
        string WebServicesBaseUrl { get; }
        string GameServerBaseUrl { get; }
        string XApiKey { get; }
    }
}
