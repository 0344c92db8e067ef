namespace Assets.Scripts.Network.DataProviders
{
    /// <summary>
    /// Marks a provider fed by the game server's events.
    /// </summary>
    public interface IGameDataProvider
    {
    }
}
