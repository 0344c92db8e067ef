/*
 * Counts a remaining time down each frame and shows it after a describing label, inside a coloured
 * span. Callers set TimeRemaining in seconds and DescribeText. Once the value is zero or less,
 * updates stop and the last text stays on screen.
 */
using System;
using I2.Loc;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Quests.View
{
    public class TimerView : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _timerText;
        private double _currentTimeRemaining;
        private string _describeText;
        private const string TIMER_COLOR = "<color=#E64BF1FF>{0}</color>";

        public double TimeRemaining
        {
            set => _currentTimeRemaining = value;
        }
        
        public string DescribeText
        {
            set => _describeText = value;
        }

        private void Update()
        {
            if (_currentTimeRemaining > 0)
            {
                _currentTimeRemaining -= Time.deltaTime;
                var timeRemaining  = TimeSpan.FromSeconds(_currentTimeRemaining);
                // With a day or more left, the format shows days, hours and minutes; otherwise it
                // shows hours, minutes and seconds. For example, 90000 seconds shows 1 day, 1
                // hour, 0 minutes.
                if (timeRemaining.Days > 0)
                {
                    _timerText.text = _describeText + " " + string.Format(TIMER_COLOR, string.Format(ScriptLocalization.quest_timer_with_days, timeRemaining.Days, timeRemaining.Hours, timeRemaining.Minutes));
                }
                else
                {
                    _timerText.text = _describeText + " " + string.Format(TIMER_COLOR, string.Format(ScriptLocalization.quest_timer, timeRemaining.Hours, timeRemaining.Minutes, timeRemaining.Seconds));
                }
            }
        }
    }
}
