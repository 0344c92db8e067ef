/*
 * Shows an arena's difficulty as a row of marks, turning on the first Value of them. The setter
 * clamps to 0 through the mark count and redraws only when the clamped value changes; for example,
 * 7 with 5 marks becomes 5, and all marks are on.
 */
using Assets.Scripts.UI.Utils;
using UnityEngine;

namespace Assets.Scripts.Scenes.Lobby
{
    public class ArenaDifficultyView : MonoBehaviour
    {
        [SerializeField] GameObject[] _marks = null;
        [SerializeField] int _value = 0;

        public int Value
        {
            get { return _value; }

            set
            {
                // Clamping happens before comparison, so any value above the mark count after the
                // maximum is already set causes no redraw.
                var newValue = Mathf.Clamp(value, 0, _marks.Length);

                if (PropertySetter.SetStruct(ref _value, newValue) == false)
                    return;

                UpdateVisuals();
            }
        }

        void UpdateVisuals()
        {
            // Mark i is active when i < Value; for Value 2 that is marks 0 and 1.
            for (int i = 0; i < _marks.Length; i++)
                _marks[i].SetActive(i < _value);
        }
    }
}
