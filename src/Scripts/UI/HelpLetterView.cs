/*
 * Displays one help tile: a single letter, an optional points label and a tile icon. Letter keeps
 * only the first character, and an empty or null letter hides both the icon and the points. Both
 * setters redraw only when PropertySetter reports a change.
 */
using Assets.Scripts.UI.Utils;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class HelpLetterView: MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI _letterText;

        [SerializeField]
        private TextMeshProUGUI _pointsText;

        [SerializeField]
        private GameObject _tileIconGO;

        private string _letter;

        private int _points;

        public string Letter
        {
            get
            {
                // The getter also truncates, returning "" when nothing is stored.
                return !string.IsNullOrEmpty(_letter) ? _letter.Substring(0, 1) : "";
            }
            set
            {
                // Example: "AB" is stored as "A"; null and "" are both stored as "".
                var str = string.IsNullOrEmpty(value) ? "" : value.Substring(0, 1);
                if (PropertySetter.SetClass(ref _letter, str))
                {
                    UpdateGraphics();
                }
            }
        }

        public int Points
        {
            get { return _points; }
            set
            {
                if (PropertySetter.SetStruct(ref _points, value))
                {
                    UpdateGraphics();
                }
            }
        }

        private void UpdateGraphics()
        {
            // The redraw reads both fields, so Letter and Points may be set in either order.
            _letterText.text = _letter;
            if (string.IsNullOrEmpty(_letter))
            {
                _tileIconGO.SetActive(false);
                if (_pointsText != null)
                {
                    _pointsText.gameObject.SetActive(false);
                }

            }
            else
            {
                _tileIconGO.SetActive(true);
                if (_pointsText != null)
                {
                    _pointsText.gameObject.SetActive(true);
                    // Example: Points 5 shows "+5"; the points label is optional and skipped when
                    // unassigned.
                    _pointsText.text = string.Format("+{0}", _points);
                }
            }
        }
    }
}
