using System;

namespace Assets.Scripts.UI.Skin
{
    /// <summary>
    /// A source of skin sprites; it registers with ISkinManagerService, which listens to SkinLoaded.
    /// </summary>
    public interface INewSkinLoader
    {
        event EventHandler<SkinLoadedArgs> SkinLoaded;
    }
}
