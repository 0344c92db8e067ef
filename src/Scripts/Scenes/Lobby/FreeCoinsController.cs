/*
 * Handles the timed free coins bonus. A request through GetInfo shows a long operation until the
 * bonus service answers. A ready bonus opens the ready dialog and refreshes money. A locked one
 * opens the not ready dialog and runs a one second countdown that, when it ends, closes that
 * dialog and asks for the bonus again, and canceling the dialog stops the countdown.
 */
using System;
using System.Collections;
using Assets.Scripts.Domain;
using Assets.Scripts.Network;
using Assets.Scripts.Scenes.LongOperation;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Scenes.Lobby
{
    public class FreeCoinsController : MonoBehaviour
    {
        [SerializeField]
        private Button _claimButton;
        [SerializeField]
        private TextMeshProUGUI _countdownText;
        
        private double _countdownTimerMilliseconds;
        private ITimeBonusService _timeBonusService;
        private IMoneyService _moneyService;
        private ILongOperationService _longOperationService;
        private DialogManager _dialogManager;
        private MessageBoxBase _freeCoinsNotReadyDialog;

        [Inject]
        private void Init(ITimeBonusService timeBonusService,
                         IMoneyService moneyService,
                         ILongOperationService longOperationService,
                         DialogManager dialogManager)
        {
            _moneyService = moneyService;
            _timeBonusService = timeBonusService;
            _longOperationService = longOperationService;
            _dialogManager = dialogManager;
            _timeBonusService.BonusInfoReceived += OnBonusInfoReceived;
            _claimButton.onClick.AddListener(GetInfo);
            // this button should be hidden by design
            _claimButton.gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            _timeBonusService.BonusInfoReceived -= OnBonusInfoReceived;
            _claimButton.onClick.RemoveListener(GetInfo);
        }

        private void OnBonusInfoReceived(object sender, BonusInfoArgs e)
        {
            _longOperationService.FinishLongOperation(LongOperationType.LobbyRestRequest);
            if (e.TimeToUnlock == null)
            {
                _dialogManager
                    .Get(Dialog.FreeCoinsIsReady)
                    .Show(e.AvailableAmount.ToString());

                _moneyService.GetMoney();
                return;
            }

            // Stops any countdown still running, so a repeated answer restarts the timer instead
            // of running two.
            StopAllCoroutines();
            StartCoroutine(RunCountdownTimer(e.TimeToUnlock.Value.TotalMilliseconds));

            _freeCoinsNotReadyDialog = _dialogManager.Get(Dialog.FreeCoinsNotReady);
            _freeCoinsNotReadyDialog.Show(e.AvailableAmount.ToString());
            // Unsubscribed in OnClosing, which also stops the countdown when the player dismisses
            // the dialog.
            _freeCoinsNotReadyDialog.Canceled += OnClosing;
        }

        private void OnClosing(object sender, EventArgs e)
        {
            _freeCoinsNotReadyDialog.Canceled -= OnClosing;
            _freeCoinsNotReadyDialog = null;
            StopAllCoroutines();
        }

        private IEnumerator RunCountdownTimer(double totalMilliseconds)
        {
            _countdownTimerMilliseconds = totalMilliseconds;

            while (_countdownTimerMilliseconds > 0)
            {
                // Only the minutes and seconds parts are shown, so whole hours drop out: 3,725,000
                // ms (1 h 2 min 5 s) shows 02:05.
                var timeSpan = new TimeSpan(0, 0, 0, 0, (int)_countdownTimerMilliseconds);
                _countdownText.text = string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
                yield return new WaitForSeconds(1);
                // Counts down by a fixed second per tick rather than by measured elapsed time;
                // 2500 ms shows 00:02, 00:01, 00:00 and ends after three ticks.
                _countdownTimerMilliseconds -= 1000;
            }

            // Reached only when the countdown runs out; the dialog reference is cleared and the
            // service is asked again, without a long operation.
            _freeCoinsNotReadyDialog.Close();
            _freeCoinsNotReadyDialog = null;
            _timeBonusService.GetBonus();
        }

        private void GetInfo()
        {
            _longOperationService.StartLongOperation(LongOperationType.LobbyRestRequest);
            _timeBonusService.GetBonus();
        }
    }
}
