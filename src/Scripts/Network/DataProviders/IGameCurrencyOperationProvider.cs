namespace Assets.Scripts.Network.DataProviders
{
    /// <summary>
    /// Shop operations paid with the game's own currency.
    /// </summary>
    public interface IGameCurrencyOperationProvider : IShopOperationService
    {
    }
}
