/*
 * Base class for shop item views. Assigning Data fills the title, two info lines, icon and buy
 * button, with subclasses supplying the three texts. Every UI reference is optional, and a null
 * one is skipped. The icon comes from the item's meta "icon_tag" entry, looked up in the sprite
 * provider injected under the id "ShopSprites".
 */
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.UI.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Scenes.Shop {
    public abstract class ShopItemViewBase : MonoBehaviour {
        protected abstract string CreateInfo2Text(ConsumableResource data);
        protected abstract string CreateInfo1Text(ConsumableResource data);
        protected abstract string CreateTitleText(ConsumableResource data);

        private const string iconTagKey = "icon_tag";

        [SerializeField]
        private TextMeshProUGUI _title;
        [SerializeField]
        private TextMeshProUGUI _info1;
        [SerializeField]
        private TextMeshProUGUI _info2;
        [SerializeField]
        private Image _icon;
        [SerializeField]
        private ShopButtonView _shopButtonView;

        private ConsumableResource _data;
        private SpriteByTagProvider _spriteByTagProvider;

        [Inject]
        private void Init([Inject(Id = "ShopSprites")] SpriteByTagProvider spriteByTagProvider) {
            _spriteByTagProvider = spriteByTagProvider;
        }

        public ConsumableResource Data {
            get { return _data; }
            set {
                _data = value;
                UpdateView(_data);
            }
        }

        protected void UpdateView(ConsumableResource newData) {
            // An item without Meta leaves the whole view unchanged, including the texts that do
            // not use meta.
            if (newData == null || newData.Info.Meta == null) {
                return;
            }

            var meta = newData.Info.Meta;

            if (_title != null) {
                _title.text = CreateTitleText(newData);
            }

            if (_info1 != null) {
                _info1.text = CreateInfo1Text(newData);
            }

            if (_info2 != null) {
                _info2.text = CreateInfo2Text(newData);
            }

            // The tag string from meta indexes the sprite provider. SetNativeSize then resizes the
            // image to the new sprite.
            if (_icon != null && meta.ContainsKey(iconTagKey)) {
                var tag = meta[iconTagKey];
                var sprite = _spriteByTagProvider[tag];
                _icon.sprite = sprite;
                _icon.SetNativeSize();
            }

            if (_shopButtonView != null) {
                // Passes the item to the button so it shows the matching price style.
                _shopButtonView.Resource = newData;
            }
        }

        /// <summary>
        /// Does nothing when no button view is assigned.
        /// </summary>
        public void SetLocalizedPrice(string localizedPrice) {
            if (_shopButtonView != null) {
                _shopButtonView.SetLocalizedPrice(localizedPrice);
            }
        }
    }
}
