/*
 * Shop operation outcomes with explicit values Bought = 0, Canceled = 1 and Error = 2.
 */
namespace Assets.Scripts.Network.DataProviders
{
    public enum ShopOperationResult
    {
        Bought = 0,
        Canceled = 1,
        Error = 2
    }
}
