/*
 * Sets the sprite of the required Image to the Hard or the Soft sprite according to the price
 * type, both at Awake and whenever PriceType is set.
 */
using Assets.Scripts.Domain;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Utils
{
    [RequireComponent(typeof(Image))]
    public class PriceIconView : MonoBehaviour
    {
        public Sprite Hard;
        public Sprite Soft;

        [SerializeField]
        private PriceType _priceType;
        public PriceType PriceType
        {
            get { return _priceType; }
            set
            {
                _priceType = value;
                // Any price type other than Hard shows the Soft sprite.
                _image.sprite = _priceType == PriceType.Hard ? Hard : Soft;
            }
        }

        private Image _image;

        private void Awake()
        {
            _image = GetComponent<Image>();
            // Runs the serialized value through the setter so the sprite matches it at start. The
            // setter needs _image, which is only set here in Awake.
            PriceType = _priceType;
        }
    }
}
