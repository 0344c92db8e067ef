/*
 * Displays one friend entry with a name, an avatar loaded from the entry's URL and a selection
 * toggle that swaps the panel background. SetData fills the view from a FriendInfo and clears the
 * selection, while the PlayerName and Selected setters refresh visuals only when PropertySetter
 * returns true.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.UI.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Scenes.Lobby
{
    public class FriendEntryView : MonoBehaviour
    {
        public FriendInfo Data { get; private set; }

        [SerializeField]
        private string _playerName;
        [SerializeField]
        private Sprite _avatarSprite;
        [SerializeField]
        private bool _selected;

        [Header("Controls")]
        [SerializeField]
        private TextMeshProUGUI _nameText;
        [SerializeField]
        private ImageLoader _avatarLoader;
        [SerializeField]
        private Toggle _selectedToggle;
        [SerializeField]
        private Image _panelImage;

        [Header("Assets")]
        [SerializeField]
        private Sprite _normalBackground;
        [SerializeField]
        private Sprite _selectedBackground;

        public string PlayerName
        {
            get { return _playerName; }
            set
            {
                if(PropertySetter.SetClass(ref _playerName, value))
                {
                    UpdateVisuals();
                }
            }
        }

        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                if(PropertySetter.SetStruct(ref _selected, value))
                {
                    UpdateVisuals();
                }
            }
        }

        public void SetData(FriendInfo entry)
        {
            Data = entry;
            // Writes the fields directly so UpdateVisuals runs once for both name and selection.
            _playerName = entry.Name;
            _selected = false;
            UpdateVisuals();

            _avatarLoader.LoadImage(null, entry.AvatarUrl);
        }

        /// <summary>
        /// The name text and toggle are optional, but _panelImage is always used and must be
        /// assigned.
        /// </summary>
        private void UpdateVisuals()
        {
            if (_nameText != null)
            {
                _nameText.text = _playerName;
            }

            if (_selectedToggle != null)
            {
                _selectedToggle.isOn = _selected;
            }

            _panelImage.sprite = _selected ? _selectedBackground : _normalBackground;
        }

        private void Start()
        {
            // Routes player clicks on the toggle through Selected, so the stored value and
            // background follow the toggle.
            _selectedToggle.onValueChanged.AddListener(
                value =>
                {
                    Selected = value;
                });
        }
    }
}
