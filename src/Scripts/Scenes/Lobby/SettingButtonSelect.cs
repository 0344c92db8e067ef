/*
 * A selectable settings button whose Selected property shows or hides the select icon and raises
 * OnSelectedChanged.
 */
using Assets.Scripts.UI.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Scenes.Lobby
{
    public class SettingButtonSelect : MonoBehaviour
    {
        [SerializeField]
        private bool _selected;
        [SerializeField]
        private Image _selectIcon;

        public Toggle.ToggleEvent OnSelectedChanged;

        public bool Selected
        {
            get
            {
                return _selected;
            }

            set
            {
                // The icon and the event are updated only when SetStruct returns true.
                if (PropertySetter.SetStruct(ref _selected, value))
                {
                    _selectIcon.gameObject.SetActive( value );
                    SelectedChanged(value);
                }
            }
        }

        private void SelectedChanged(bool value)
        {
            if (OnSelectedChanged != null)
                OnSelectedChanged.Invoke(value);
        }
    }
}
