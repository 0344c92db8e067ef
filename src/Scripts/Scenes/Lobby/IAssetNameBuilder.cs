namespace Assets.Scripts.Scenes.Lobby
{
    /// <summary>
    /// Common interface for builders which are able to create path
    /// to asset in appropriate AssetBundle by ResourceId.
    /// </summary>
    public interface IAssetNameBuilder
    {
        /// <summary>
        /// Asset bundle that holds the built asset names.
        /// </summary>
        string BundleName { get; }

        /// <summary>
        /// Builds the asset name for a resource id.
        /// </summary>
        string GetAssetName(string resourceId);
    }
}
