/*
 * Returns a sprite by string tag from a serialized list. A null or empty tag, or a tag with no
 * matching entry, returns null.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
    public class SpriteByTagProvider : MonoBehaviour
    {
        [SerializeField]
        private TaggedSprite[] _sprites;

        [Serializable]
        public class TaggedSprite
        {
            public Sprite Sprite;
            public string Tag;
        }

        public Sprite this[string tag]
        {
            get
            {
                if (String.IsNullOrEmpty(tag))
                {
                    return null;
                }

                // The first entry with that tag wins if tags repeat. The comparison is ordinal and
                // case-sensitive, and an entry with a null Tag throws once it is reached.
                var sprite = _sprites.FirstOrDefault(s => s.Tag.Equals(tag));
                if (sprite != null)
                {
                    return sprite.Sprite;
                }

                return null;
            }
        }
    }
}
