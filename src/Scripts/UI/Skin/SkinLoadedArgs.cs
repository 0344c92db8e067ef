using System;

namespace Assets.Scripts.UI.Skin
{
    /// <summary>
    /// Carries the skin elements a loader has loaded.
    /// </summary>
    public class SkinLoadedArgs : EventArgs
    {
        public SkinSet SkinSet { get; private set; }

        public SkinLoadedArgs(SkinSet skinSet)
        {
            SkinSet = skinSet;
        }
    }
}
