using System;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
    /// <summary>
    /// Finds a color by exact, case-sensitive tag; unknown tags give white.
    /// </summary>
    public class ColorByTagProvider : MonoBehaviour
    {
        [SerializeField]
        private TaggedColor[] _colors;

        [Serializable]
        public class TaggedColor
        {
            public Color Color;
            public string Tag;
        }

        public Color this[string tag]
        {
            get
            {
                TaggedColor color = _colors.FirstOrDefault(c => c.Tag == tag);
                return color != null ? color.Color : Color.white;
            }
        }
    }
}
