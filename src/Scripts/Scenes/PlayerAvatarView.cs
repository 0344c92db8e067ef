/*
 * Shows a player's avatar card: formatted name, level number, optional badge, experience bar and
 * text, and an avatar image. Name, Level, MaxNameLength and ShowBadge each redraw the texts and
 * badge only when their value actually changes. Assigning Data copies level and nickname from a
 * UserInfo, redraws once, fills the experience controls and starts the image load. Every control
 * reference is optional and is skipped when unassigned.
 */
namespace Assets.Scripts.Scenes
{
    using Assets.Scripts.Domain;
    using Assets.Scripts.UI.Utils;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class PlayerAvatarView : MonoBehaviour
    {
        [SerializeField]
        private int _maxNameLength = 15;

        public bool ShowBadge
        {
            get { return this._showBadge; }
            set
            {
                // PropertySetter returning true means a different value was stored; only then are
                // the visuals refreshed, so assigning the same value again does no work.
                if (PropertySetter.SetStruct(ref this._showBadge, value))
                {
                    this.UpdateVisuals();
                }
            }
        }

        public string Name
        {
            get { return this._name; }
            set
            {
                if (PropertySetter.SetClass(ref this._name, value))
                {
                    this.UpdateVisuals();
                }
            }
        }

        public int MaxNameLength
        {
            get { return this._maxNameLength; }
            set
            {
                if (PropertySetter.SetStruct(ref this._maxNameLength, value))
                {
                    this.UpdateVisuals();
                }
            }
        }

        public int Level
        {
            get { return this._level; }
            set
            {
                if (PropertySetter.SetStruct(ref this._level, value))
                {
                    this.UpdateVisuals();
                }
            }
        }

        public Assets.Scripts.UI.Utils.ImageLoader AvatarImageLoader;

        public Image ExpFiller;

        public TextMeshProUGUI LevelInfo;

        [SerializeField]
        private bool _showBadge = false;

        [SerializeField]
        private string _name;

        [SerializeField]
        private int _level;

        [Header("Controls")]
        [SerializeField]
        private TextMeshProUGUI _nameText;

        [SerializeField]
        private TextMeshProUGUI _levelText;

        [SerializeField]
        private GameObject _newBadge;

        private UserInfo _data;

        public UserInfo Data
        {
            get { return this._data; }
            set
            {
                this._data = value;

                // Writing the backing fields directly instead of going through Name and Level
                // avoids up to two extra redraws before the single UpdateVisuals call.
                this._level = this._data.Level;
                this._name = this._data.NickName;

                this.UpdateVisuals();

                if (this.ExpFiller != null)
                {
                    // The LevelExpTotal guard avoids dividing by zero; a zero total shows an empty
                    // bar.
                    this.ExpFiller.fillAmount = this._data.LevelExpTotal > 0 ? this._data.LevelExpCurrent / this._data.LevelExpTotal : 0;
                }

                // Unity's object truth test is false both for null and for a destroyed component.
                if (this.LevelInfo)
                {
                    this.LevelInfo.text = $"{this._data.LevelExpCurrent} / {this._data.LevelExpTotal}";
                }

                if (this.AvatarImageLoader != null)
                {
                    this.AvatarImageLoader.LoadImage(
                       this._data.PlayerId,
                       this._data.AvatarUrl);
                }
            }
        }

        private void UpdateVisuals()
        {
            if (this._nameText != null)
            {
                this._nameText.text = PlayerNameFormatter.Format(this._name, this._maxNameLength);
            }

            if (this._levelText != null)
            {
                this._levelText.text = this._level.ToString();
            }

            if (this._newBadge != null)
            {
                // The badge is shown or hidden from _showBadge on every refresh, not only when
                // ShowBadge changes.
                this._newBadge.gameObject.SetActive(this._showBadge);
            }
        }
    }
}
