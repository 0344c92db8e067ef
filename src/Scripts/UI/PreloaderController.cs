/*
 * Shows and hides the preloader dialog in step with the long operations the service reports. A
 * start event fetches the dialog, subscribes to its cancel event, and shows it either at once or
 * after a 0.4 second delay. A finish event stops any pending delayed show and closes the dialog.
 * Cancelling detaches and forgets the dialog, then asks the service to cancel the operation. The
 * service subscriptions made in Init are removed in OnDestroy.
 */
using System;
using System.Collections;
using UnityEngine;
using Zenject;
using Assets.Scripts.Scenes.LongOperation;

namespace Assets.Scripts.UI
{
    public class PreloaderController : MonoBehaviour
    {
        private const float DELAY_SECONDS = .4f;
        private ILongOperationService _longOperationService;
        private DialogManager _dialogManager;
        /// <summary>
        /// Holds the last delayed-show coroutine so that a later start or a finish can stop it
        /// before it shows the dialog.
        /// </summary>
        private IEnumerator _delayShowCoroutine;
        private MessageBoxBase _preloaderDialog;


        [Inject]
        private void Init(ILongOperationService longOperationService, DialogManager dialogManager)
        {
            _longOperationService = longOperationService;
            _dialogManager = dialogManager;

            _longOperationService.LongOperationFinished += LongOperationFinishedHandler;
            _longOperationService.LongOperationStarted += LongOperationStartedHandler;
        }

        private void OnDestroy()
        {
            _longOperationService.LongOperationFinished -= LongOperationFinishedHandler;
            _longOperationService.LongOperationStarted -= LongOperationStartedHandler;
        }

        private void LongOperationStartedHandler(object sender, LongOperationArgs e)
        {
            _preloaderDialog = _dialogManager.Get(Dialog.Preloader);
            _preloaderDialog.Canceled += CanceledHandler;

            // A delayed start first stops any earlier pending show, so only one delay timer is
            // running at a time.
            if (e.Delayed)
            {
                StopDelayShowCoroutine();
                StartCoroutine(_delayShowCoroutine = DelayShowCoroutine());
            }
            else
            {
                _preloaderDialog.Show();
            }
        }

        private void CanceledHandler(object sender, EventArgs e)
        {
            _preloaderDialog.Canceled -= CanceledHandler;
            _preloaderDialog = null;
            _longOperationService.CancelLongOperation();
        }

        private void StopDelayShowCoroutine()
        {
            if (_delayShowCoroutine != null)
                StopCoroutine(_delayShowCoroutine);
        }

        /// <summary>
        /// Closing is skipped when no dialog is held, for example after a cancel has already
        /// released it.
        /// </summary>
        private void LongOperationFinishedHandler(object sender, LongOperationArgs e)
        {
            StopDelayShowCoroutine();
            if (_preloaderDialog != null)
            {
                _preloaderDialog.Canceled -= CanceledHandler;
                _preloaderDialog.Close();
                _preloaderDialog = null;
            }
        }

        /// <summary>
        /// If a finish arrives within DELAY_SECONDS, this coroutine is stopped, so short operations
        /// never show the preloader.
        /// </summary>
        IEnumerator DelayShowCoroutine()
        {
            yield return new WaitForSeconds(DELAY_SECONDS);
            _preloaderDialog.Show();
        }
    }
}
