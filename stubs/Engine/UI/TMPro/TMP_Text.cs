// Stand-in for TextMesh Pro's TMP_Text and TextMeshProUGUI (library not available here): hold their text and styling, draw nothing.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        /// <summary>
        /// Width of one character for the preferredWidth estimate.
        /// </summary>
        private const float CharWidth = 20f;

        private string _text = string.Empty;
        private TMP_ColorGradient _colorGradientPreset;
        private Material _fontMaterial;

        public virtual string text
        {
            get { return _text; }
            set { _text = value; }
        }

        public TMP_ColorGradient colorGradientPreset
        {
            get { return _colorGradientPreset; }
            set { _colorGradientPreset = value; }
        }

        public virtual Material fontMaterial
        {
            get { return _fontMaterial; }
            set { _fontMaterial = value; }
        }

        /// <summary>
        /// An estimate: the number of characters times a fixed character width.
        /// </summary>
        public virtual float preferredWidth
        {
            get { return (_text ?? string.Empty).Length * CharWidth; }
        }

        public void SetText(string text)
        {
            this.text = text;
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
