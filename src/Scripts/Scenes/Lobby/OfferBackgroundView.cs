/*
 * Switches a special offer's background, header and corner art to match its offer type. Assigning
 * OfferType redraws only when PropertySetter reports that the value changed, so setting the same
 * type twice does nothing; the serialized default is not drawn until the property is set.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.UI.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Scenes.Lobby
{
    public class OfferBackgroundView : MonoBehaviour
    {
        [SerializeField] private SpecialOfferType _offerType;

        [Header("Resources")]
        [SerializeField] private Texture[] _backgroundTextures;
        [SerializeField] private Texture[] _headerTextures;
        [SerializeField] private Sprite[] _cornerSprites;

        [Header("Controls")]
        [SerializeField] private RawImage _backgroundImage;
        [SerializeField] private RawImage _headerImage;
        [SerializeField] private Image _leftCornerImage;
        [SerializeField] private Image _rightCornerImage;

        public SpecialOfferType OfferType
        {
            get {  return _offerType; }
            set
            {
                if (PropertySetter.SetStruct(ref _offerType, value))
                {
                    UpdateVisuals();
                }
            }
        }

        private void UpdateVisuals()
        {
            // The offer type is an array index, so each of the three arrays needs one entry per
            // SpecialOfferType value in enum order.
            _backgroundImage.texture = _backgroundTextures[(int)_offerType];
            _headerImage.texture = _headerTextures[(int)_offerType];
            _leftCornerImage.sprite = _cornerSprites[(int)_offerType];
            // Both corners use the same sprite.
            _rightCornerImage.sprite = _cornerSprites[(int)_offerType];
        }
    }
}
