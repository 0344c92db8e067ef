/*
 * Drives the lobby's free-coins video button from the player's video status. Lobby activation
 * requests the status, and the button is disabled while a request runs. The reply enables the
 * button when ImpressionCap is above zero. Otherwise the images are grayed and a coroutine counts
 * TimeToBonus down once per second in the label, then requests the status again, so the button
 * cycles between countdown and enabled without further input.
 */
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.UI;
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Scenes.Lobby
{
    public class RewardedVideoButtonView : MonoBehaviour
    {
        [SerializeField]
        private Button _button;
        [SerializeField]
        private TextMeshProUGUI _text;
        [SerializeField]
        private GrayScaleEffect[] _images;

        private IGameController _gameController;
        private IPlayerVideoStatusProvider _videoStatusProvider;
        private double _countdownTimerMilliseconds;

        [Inject]
        private void Init(IGameController gameController, IPlayerVideoStatusProvider videoStatusProvider)
        {
            _gameController = gameController;
            _videoStatusProvider = videoStatusProvider;
            _gameController.LobbyActivated += OnLobbyActivated;
            _videoStatusProvider.StatusRequestStarted += OnRequestStarted;
            _videoStatusProvider.PlayerVideoStatusReceived += OnStatusReceived;
        }

        private void OnDestroy()
        {
            _gameController.LobbyActivated -= OnLobbyActivated;
            _videoStatusProvider.StatusRequestStarted -= OnRequestStarted;
            _videoStatusProvider.PlayerVideoStatusReceived -= OnStatusReceived;
        }

        private void OnLobbyActivated(object sender, EventArgs e)
        {
            _videoStatusProvider.GetPlayerVideoStatus();
        }

        private void OnStatusReceived(object sender, PlayerVideoStatusReceivedArgs e)
        {
            // A cap of zero means no video can be shown now, and TimeToBonus then gives the wait.
            var enabled = e.Status.ImpressionCap > 0;
            UpdateButtonState(enabled, e.Status.TimeToBonus);
        }

        private void UpdateButtonState(bool enabled, TimeSpan timeRemaining)
        {
            _button.interactable = enabled;
            foreach(var image in _images)
            {
                image.EffectAmount = enabled ? 0 : 1;
            }
            if (!enabled)
            {
                // Stopping first keeps a single countdown running when a reply arrives while
                // another countdown is active.
                StopAllCoroutines();
                StartCoroutine(RunCountdownTimer(timeRemaining));
            }
            else
            {
                _text.text = I2.Loc.ScriptLocalization.freecoins_button_title;
            }
        }

        private void OnRequestStarted(object sender, EventArgs e)
        {
            _button.interactable = false;
        }

        private IEnumerator RunCountdownTimer(TimeSpan timeRemaining)
        {
            // The remaining time is kept in a field and drops by 1000 per tick. For example, 1500
            // ms shows 00:00:01, then 00:00:00, then reaches -500, and the loop ends.
            _countdownTimerMilliseconds = timeRemaining.TotalMilliseconds;
            while(_countdownTimerMilliseconds > 0 )
            {
                var timeSpan = TimeSpan.FromMilliseconds(_countdownTimerMilliseconds);
                _text.text = string.Format("{0:00}:{1:00}:{2:00}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                yield return new WaitForSeconds(1);
                _countdownTimerMilliseconds -= 1000;
            }
            // This request re-enters OnStatusReceived, which either enables the button or starts a
            // new countdown.
            _videoStatusProvider.GetPlayerVideoStatus();
        }
    }
}
