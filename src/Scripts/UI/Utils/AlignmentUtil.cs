using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
    public static class AlignmentUtil
    {
        /// <summary>
        /// Lays left and right side by side and centres the pair on x = 0. Both are taken to share
        /// a parent and to have centred anchors and pivots; their widths are their sizeDelta.x.
        /// </summary>
        public static void AlignRectTrans(RectTransform left, RectTransform right)
        {
            var leftWidth = left.sizeDelta.x;
            var rightWidth = right.sizeDelta.x;
            left.anchoredPosition = new Vector2(-rightWidth / 2f, left.anchoredPosition.y);
            right.anchoredPosition = new Vector2(leftWidth / 2f, right.anchoredPosition.y);
        }
    }
}
