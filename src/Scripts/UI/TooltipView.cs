/*
 * Callers set Message, Width and position, then Show; each setter writes straight to the text or
 * RectTransform, keeping no state of its own.
 */
using TMPro;
using UnityEngine;

namespace Assets.Scripts.UI
{
    /// <summary>
    /// A message bubble placed at a point, shown and hidden by its active state.
    /// </summary>
    public class TooltipView : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _text;

        public string Message
        {
            get { return _text.text; }
            set { _text.text = value; }
        }

        /// <summary>
        /// Width reads and writes sizeDelta.x, which equals the width only when both anchors share
        /// x; the getter truncates, so 120.7 gives 120.
        /// </summary>
        public int Width
        {
            get { return (int)((RectTransform)transform).sizeDelta.x; }
            set
            {
                RectTransform rectTransform = (RectTransform)transform;
                rectTransform.sizeDelta = new Vector2(value, rectTransform.sizeDelta.y);
            }
        }

        public void SetPosition(Vector3 position)
        {
            transform.position = position;
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
