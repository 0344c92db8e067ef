/*
 * Renders one tile-set card: title and colour, icon, locked or unlocked panel with the unlock
 * level, collection progress, and a new-tiles badge. Each property setter writes its field through
 * PropertySetter.SetStruct and redraws the whole card when that call returns true. A click on the
 * select button reaches onClick listeners only while the card is unlocked. TileSetMapper supplies
 * the titles from the TileSet enum.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.UI.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.UI;
using UnityEngine.Events;
using I2.Loc;

namespace Assets.Scripts.Scenes.Collections
{
    public class TileSetView : MonoBehaviour
    {
        [Header("Controls")]
        [SerializeField]
        private Image _iconImage;

        [SerializeField]
        private TextMeshProUGUI _titleText;

        [SerializeField]
        private GameObject _newTilesBadge;

        [SerializeField]
        private TextMeshProUGUI _newTilesCountText;

        [SerializeField]
        private Button _selectButton;

        [SerializeField]
        private GameObject _lockedView;

        [SerializeField]
        private TextMeshProUGUI _unlockText;

        [SerializeField]
        private GameObject _unlockedView;

        [SerializeField]
        private ProgressBar _progressBar;

        [Header("Resources")]
        [SerializeField]
        private SpriteByTagProvider _sprites;

        [SerializeField]
        private ColorByTagProvider _colors;
        
        [Header("Properties")]
        [SerializeField]
        TileSet _tileSet;

        [SerializeField]
        private int _newTilesCount;

        [SerializeField]
        private bool _locked;

        [SerializeField]
        private int _totalTiles;

        [SerializeField]
        private int _collectedTiles;

        [SerializeField]
        private int _unlockLevel;

        /// <summary>
        /// Raised by OnSelectButtonClick, and only when the card is not locked.
        /// </summary>
        public UnityEvent onClick = new UnityEvent();

        public TileSet TileSet
        {
            get => _tileSet;
            set
            {
                if (PropertySetter.SetStruct(ref _tileSet, value))
                    UpdateVisuals();
            }
        }

        public int NewTilesCount
        {
            get => _newTilesCount;
            set
            {
                if (PropertySetter.SetStruct(ref _newTilesCount, value))
                    UpdateVisuals();
            }
        }

        public bool Locked
        {
            get => _locked;
            set
            {
                if (PropertySetter.SetStruct(ref _locked, value))
                    UpdateVisuals();
            }
        }

        public int TotalTiles
        {
            get => _totalTiles;
            set
            {
                if (PropertySetter.SetStruct(ref _totalTiles, value))
                    UpdateVisuals();
            }
        }

        public int CollectedTiles
        {
            get => _collectedTiles;
            set
            {
                if (PropertySetter.SetStruct(ref _collectedTiles, value))
                    UpdateVisuals();
            }
        }

        public int UnlockLevel
        {
            get => _unlockLevel;
            set
            {
                if (PropertySetter.SetStruct(ref _unlockLevel, value))
                    UpdateVisuals();
            }
        }

        /// <summary>
        /// Redraws every control from the fields, whichever property changed. Colour and sprite are
        /// looked up by the enum member's name; for example, TileSet.Glass uses the key "Glass".
        /// </summary>
        private void UpdateVisuals()
        {
            _titleText.text    = TileSetMapper.GetTitle(_tileSet);
            _titleText.color   = _colors[_tileSet.ToString()];
            _iconImage.sprite  = _sprites[_tileSet.ToString()];
            
            _lockedView.SetActive(_locked);
            // The unlock level is formatted into the localized template whatever the lock state.
            _unlockText.text = string.Format(ScriptLocalization.city_unlock_level, _unlockLevel);
            _unlockedView.SetActive(!_locked);

            _progressBar.MaxValue = _totalTiles;
            _progressBar.Value = _collectedTiles;
            // A locked card disables the button, and OnSelectButtonClick also filters clicks.
            _selectButton.interactable = !_locked;

            _newTilesCountText.text = _newTilesCount.ToString();
            // The count text is always written, but the badge shows only for a count above zero.
            _newTilesBadge.SetActive(_newTilesCount > 0);
        }

        private void OnSelectButtonClick()
        {
            // A second guard, alongside the button's interactable flag.
            if(!_locked)
                onClick.Invoke();
        }

        /// <summary>
        /// The listener is added here, so clicks work even if no property was ever set. Inspector
        /// values are drawn only after the first property change.
        /// </summary>
        private void Awake()
        {
            _selectButton.onClick.AddListener(OnSelectButtonClick);
        }
    }

    public static class TileSetMapper
    {
        /// <summary>
        /// Throws ArgumentOutOfRangeException for any TileSet value outside the six handled cases.
        /// </summary>
        public static string GetTitle(TileSet tileSet)
        {
            switch (tileSet)
            {
                case TileSet.Base: return ScriptLocalization.collections_title_tilesset_basic;
                case TileSet.Glass: return ScriptLocalization.collections_title_tilesset_novice;
                case TileSet.Stone: return ScriptLocalization.collections_title_tilesset_master;
                case TileSet.Metal: return ScriptLocalization.collections_title_tilesset_champion;
                case TileSet.Jewel: return ScriptLocalization.collections_title_tilesset_legend;
                case TileSet.Unique: return ScriptLocalization.collections_title_tilesset_unique;
            }

            throw new System.ArgumentOutOfRangeException();
        }
    }
}
