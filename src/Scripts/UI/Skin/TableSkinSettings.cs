using System;
using UnityEngine;

namespace Assets.Scripts.UI.Skin
{
    /// <summary>
    /// One table skin: a sprite for each element id.
    /// </summary>
    public class TableSkinSettings : ScriptableObject
    {
        public Element[] Elements;

        [Serializable]
        public class Element
        {
            public string ElementId;
            public Sprite Sprite;
        }
    }
}
