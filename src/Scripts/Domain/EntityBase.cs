/*
 * Base for entities that have an Id and string metadata. Its getters read Meta and fall back to
 * defaults instead of throwing when a key is missing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Domain
{
    public class EntityBase
    {
        public string Id { get; set; }

        public Dictionary<string, string> Meta { get; set; }

        /// <summary>
        /// Returns "" when Meta is null or empty or the key is absent, so callers can test the
        /// result without a null check.
        /// </summary>
        public string GetMetaValue(string name)
        {
            if (Meta == null || Meta.Count == 0)
            {
                return string.Empty;
            }

            string value;
            return Meta.TryGetValue(name, out value) ? value : string.Empty;
        }

        public int GetMetaValueAsInt(string name)
        {
            int value;
            // Gives 0 both for a missing key and for text that is not an integer, so those cases
            // cannot be told apart from a stored "0".
            return int.TryParse(GetMetaValue(name), out value) ? value : 0;
        }

        /// <summary>
        /// Splits six hex characters into byte pairs scaled to 0..1, e.g. "00FF80" gives r=0, g=1,
        /// b=128/255≈0.502. Any other length, including "#00FF80", yields black. Six characters
        /// that are not all hex digits make int.Parse throw.
        /// </summary>
        public Color GetMetaValueAsColor(string name)
        {
            var hexCode = GetMetaValue(name);
            if (hexCode.Length != 6)
            {
                return Color.black;
            }

            var r = int.Parse(hexCode.Substring(0, 2), System.Globalization.NumberStyles.HexNumber) / 255f;
            var g = int.Parse(hexCode.Substring(2, 2), System.Globalization.NumberStyles.HexNumber) / 255f;
            var b = int.Parse(hexCode.Substring(4, 2), System.Globalization.NumberStyles.HexNumber) / 255f;

            return new Color(r, g, b);
        }
    }
}
