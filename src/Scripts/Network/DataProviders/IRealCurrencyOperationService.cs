namespace Assets.Scripts.Network.DataProviders
{
    /// <summary>
    /// Shop operations paid with real money through the store.
    /// </summary>
    public interface IRealCurrencyOperationService : IShopOperationService
    {
    }
}
