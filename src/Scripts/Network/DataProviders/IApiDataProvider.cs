namespace Assets.Scripts.Network.DataProviders
{
    /// <summary>
    /// Marks a provider that talks to the web API.
    /// </summary>
    public interface IApiDataProvider
    {
    }
}
