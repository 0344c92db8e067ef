/*
 * Shows the seconds left on a SimpleTimerController in a TextMeshPro label, using a serialized
 * format string. The label is hidden in Awake, shown when Started fires and hidden again on
 * Stopped. It is unsubscribed in OnDestroy.
 */
using System;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
    public class SimpleTimerCountdownView : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI _text;

        [SerializeField]
        private string _formatString;

        [SerializeField]
        private SimpleTimerController _timer;

        private void Awake()
        {
            _timer = _timer ?? GetComponent<SimpleTimerController>();

            _timer.Started += OnStarted;
            _timer.TickSecond += OnTick;
            _timer.Stopped += OnStopped;

            _text.enabled = false;
        }

        private void OnDestroy()
        {
            _timer.Started -= OnStarted;
            _timer.TickSecond -= OnTick;
            _timer.Stopped -= OnStopped;
        }

        private void OnStopped(object sender, EventArgs e)
        {
            _text.enabled = false;
        }

        private void OnTick(object sender, SimpleTimerTickArgs e)
        {
            // A tick with zero seconds left clears the text instead of printing 0.
            if (e.SecFromEnd == 0)
            {
                _text.text = string.Empty;
                return;
            }
            
            _text.text = String.Format(_formatString, e.SecFromEnd);
        }

        private void OnStarted(object sender, SimpleTimerStartedArgs e)
        {
            // Started passes the float remaining time, so with a format of "{0}" and 6.6 s left
            // the label reads "6.6" until the first integer tick replaces it.
            _text.text = String.Format(_formatString, e.RemainingTime);
            _text.enabled = true;
        }
    }
}
