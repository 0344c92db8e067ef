/*
 * Shows one bonus item of a special offer as a "+amount" label and an icon chosen by resource
 * type. The view redraws when the Item property reports a change or when Refresh is called, and
 * draws nothing while the item is null.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.UI.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Scenes.Lobby
{
    public class OfferBonusView : MonoBehaviour
    {
        [SerializeField] private SpecialOfferItem _item;

        [Header("Controls")]
        [SerializeField] private TextMeshProUGUI _amountText;
        [SerializeField] private Image _iconImage;
        [Header("Resources")]
        [SerializeField] private Sprite[] _sprites;

        public SpecialOfferItem Item
        {
            get { return _item; }
            set
            {
                if (PropertySetter.SetClass(ref _item, value))
                {
                    UpdateVisuals();
                }
            }
        }

        private void UpdateVisuals()
        {
            if(_item == null)
            {
                return;
            }

            // An item with amount 50 displays "+50".
            _amountText.text = "+" + _item.amount;
            // resourceType indexes _sprites, so sprites must be ordered to match that enum.
            _iconImage.sprite = _sprites[(int)_item.resourceType];
        }

        /// <summary>
        /// Redraws without going through the setter, for example after fields of the current item
        /// object have changed.
        /// </summary>
        public void Refresh()
        {
            UpdateVisuals();
        }
    }
}
