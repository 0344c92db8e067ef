/*
 * Reads ordering and color values from a resource's Info meta map. Each falls back to 0 or black
 * when the info, the map or the key is missing.
 */
using Assets.Scripts.Domain.Dto.Resources;
using UnityEngine;

namespace Assets.Scripts.Domain.Extensions
{
	using ResInfoDto = Dto.Resources.ResourceInfoDto;
	
	public static class ResourceBaseExtensions
	{
		public static int GetOrderId(this ResourceBase r)
		{
			ResInfoDto info = r.Info;

			if (info?.Meta == null || !info.Meta.ContainsKey("order_id"))
				return 0;
			// A present but non-numeric order_id makes int.Parse throw instead of falling back to
			// 0.
			var orderId = info.Meta["order_id"];
			return int.Parse(orderId);
		}

        private static Color GetColor(ResourceBase tile, string key)
        {
            var ri = tile.Info;
            if (ri?.Meta == null || !ri.Meta.ContainsKey(key))
                return Color.black;
            
            var colorStr = ri.Meta[key];
            // Reads the first six characters as RRGGBB hex pairs scaled to 0..1, so "FF8000" gives
            // 1, 0.502, 0. A string shorter than six characters or with non-hex digits throws.
            float r = int.Parse(colorStr.Substring(0, 2), System.Globalization.NumberStyles.HexNumber) / 255.0f;
            float g = int.Parse(colorStr.Substring(2, 2), System.Globalization.NumberStyles.HexNumber) / 255.0f;
            float b = int.Parse(colorStr.Substring(4, 2), System.Globalization.NumberStyles.HexNumber) / 255.0f;

            return new Color(r, g, b);
        }

        /// <summary>
        /// The two public colors are stored under the meta keys color1 and color2.
        /// </summary>
        public static Color GetColor1(this ResourceBase tile)
        {
            return GetColor(tile, "color1");
        }

        public static Color GetColor2(this ResourceBase tile)
        {
            return GetColor(tile, "color2");
        }
	}
}
