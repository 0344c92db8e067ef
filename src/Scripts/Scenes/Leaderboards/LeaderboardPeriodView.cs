/*
 * Keeps the selected leaderboard period and turns it into button states. Each button sets Period,
 * whose setter refreshes the buttons' interactable state and then raises onChange. Lock and Unlock
 * switch all three buttons off or back on while a board loads. The serialized _period is the
 * starting selection, and Start wires the buttons and applies the first visuals.
 */
using Assets.Scripts.Leaderboard.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Scenes.Leaderboards
{
    /// <summary>
    /// The day / week / all-time buttons of the leaderboard screen. The selected period's button
    /// is the one that cannot be pressed; onChange is raised only when the period changes.
    /// </summary>
    public class LeaderboardPeriodView : MonoBehaviour
    {
        [SerializeField] private Button _dayButton;
        [SerializeField] private Button _weekButton;
        [SerializeField] private Button _allButton;
        [SerializeField] private PeriodType _period;

        public LeaderboardsView.PeriodChangedEvent onChange = new LeaderboardsView.PeriodChangedEvent();

        private bool _isLocked;

        public PeriodType Period
        {
            get { return _period; }
            set
            {
                // Setting the current value again ends here, so neither the visuals nor onChange
                // run. The selected button cannot raise this anyway, since it is not interactable.
                if (_period == value)
                {
                    return;
                }
                _period = value;
                UpdateVisuals();
                onChange.Invoke(value);
            }
        }

        private void Start()
        {
            _dayButton.onClick.AddListener(SelectDay);
            _weekButton.onClick.AddListener(SelectWeek);
            _allButton.onClick.AddListener(SelectAll);
            UpdateVisuals();
        }

        private void OnDestroy()
        {
            _dayButton.onClick.RemoveListener(SelectDay);
            _weekButton.onClick.RemoveListener(SelectWeek);
            _allButton.onClick.RemoveListener(SelectAll);
        }

        /// <summary>
        /// While locked no period button can be pressed.
        /// </summary>
        public void Lock()
        {
            _isLocked = true;
            UpdateVisuals();
        }

        public void Unlock()
        {
            _isLocked = false;
            UpdateVisuals();
        }

        private void SelectDay()
        {
            Period = PeriodType.Day;
        }

        private void SelectWeek()
        {
            Period = PeriodType.Week;
        }

        private void SelectAll()
        {
            Period = PeriodType.All;
        }

        /// <summary>
        /// A button can be pressed only when the view is unlocked and its period is not the
        /// selected one. With Week selected and the view unlocked, Day and All can be pressed and
        /// Week cannot; while locked, none can.
        /// </summary>
        private void UpdateVisuals()
        {
            _dayButton.interactable = !_isLocked && _period != PeriodType.Day;
            _weekButton.interactable = !_isLocked && _period != PeriodType.Week;
            _allButton.interactable = !_isLocked && _period != PeriodType.All;
        }
    }
}
