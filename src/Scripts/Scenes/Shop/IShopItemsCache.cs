using Assets.Scripts.Domain.Dto.Resources;

namespace Assets.Scripts.Scenes.Shop
{
    /// <summary>
    /// Provider of all shop items.
    /// </summary>
    public interface IShopItemsCache
    {
        /// <summary>
        /// List of all visible shop items.
        /// </summary>
        ConsumableResource[] ShopItems { get; }
    }
}
