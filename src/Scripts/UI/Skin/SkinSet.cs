using System.Collections.Generic;

namespace Assets.Scripts.UI.Skin
{
    /// <summary>
    /// Skin elements by element id, each value a sprite or other asset.
    /// </summary>
    public class SkinSet : Dictionary<string, object>
    {
        public SkinSet()
        {
        }

        public SkinSet(Dictionary<string, object> elements) : base(elements)
        {
        }
    }
}
