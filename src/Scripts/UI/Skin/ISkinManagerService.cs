namespace Assets.Scripts.UI.Skin
{
    /// <summary>
    /// Keeps the skin loaders that are registered with it.
    /// </summary>
    public interface ISkinManagerService
    {
        void RegisterSkinLoader(INewSkinLoader loader);

        void UnRegisterSkinLoader(INewSkinLoader loader);
    }
}
