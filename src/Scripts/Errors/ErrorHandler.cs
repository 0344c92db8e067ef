/*
 * Turns error events into one connection-failed dialog. The constructor subscribes to the
 * dispatcher's ErrorReceived event and to the ConnectionLostHandler's ConnectionLost event. A web
 * request error shows the dialog with the restart flag carried in its event args, while a lost
 * connection always requests a restart. The flag is passed to DialogManager as the dialog's data
 * object.
 */
using System;
using Assets.Scripts.Network;
using Assets.Scripts.Errors.Exceptions;
using Assets.Scripts.UI;
using I2.Loc;

namespace Assets.Scripts.Errors
{
    public class ErrorHandler
    {
        private readonly IErrorDispatcher _errorDispatcher;
        private readonly ConnectionLostHandler _connectionLostHandler;
        private readonly DialogManager _dialogManager;

        public ErrorHandler(IErrorDispatcher errorDispatcher, ConnectionLostHandler connectionLostHandler, DialogManager dialogManager)
        {
            _errorDispatcher = errorDispatcher;
            _errorDispatcher.ErrorReceived += OnErrorReceived;

            _connectionLostHandler = connectionLostHandler;
            _connectionLostHandler.ConnectionLost += OnConnectionLost;
            _dialogManager = dialogManager;
        }

        private void OnErrorReceived(object sender, ErrorReceivedArgs args)
        {
            // ClientException types other than GameWebRequestException are ignored here and show
            // no dialog.
            if (args.Exception is GameWebRequestException)
            {
                ShowConnectionLostDialog(args.IsRestartNeeded);
            }
        }

        private void OnConnectionLost(object sender, EventArgs eventArgs)
        {
            ShowConnectionLostDialog(true);
        }

        /// <summary>
        /// Caption, message and button text come from I2 localization, so the dialog follows the
        /// current language.
        /// </summary>
        private void ShowConnectionLostDialog(bool isRestartNeeded)
        {
            _dialogManager.Show(
                Dialog.CommonError,
                ScriptLocalization.error_dialog_connectionfailed_explanation,
                ScriptLocalization.error_dialog_connectionfailed_title,
                ScriptLocalization.error_dialog_connectionfailed_butt,
                isRestartNeeded);
        }
    }
}
