// Stand-in for UnityEngine.UI's Image (engine not available here): holds its sprite and fill amount, draws nothing.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        private Sprite _sprite;
        private float _fillAmount = 1f;

        public Sprite sprite
        {
            get { return _sprite; }
            set { _sprite = value; }
        }

        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = Mathf.Clamp(value, 0f, 1f); }
        }

        /// <summary>
        /// Sprites are blank placeholders without a size, so the rect keeps its size.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }
}
