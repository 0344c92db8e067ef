/*
 * Error dialog that reloads the first scene on confirm when its data object asks for a restart,
 * and otherwise confirms as the base class does.
 */
using Assets.Scripts.UI;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Errors
{
    public class CommonErrorDialogView : MessageBoxBase
    {
        private bool _isRestartNeeded;

        public override void Show(
            string message,
            string caption,
            string confirmText,
            object dataObject,
            System.Action<object> onConfirm)
        {
            // dataObject must be a bool. A null dataObject leaves the flag from an earlier Show
            // unchanged.
            if (dataObject != null)
            {
                _isRestartNeeded = (bool)dataObject;
            }

            base.Show(message, caption, confirmText);
        }

        protected override void ConfirmPressedHandler()
        {
            if (_isRestartNeeded)
            {
                SceneManager.LoadSceneAsync(0);
                // Disabling the button stops repeated presses from starting another scene load
                // while the first one is running.
                ConfirmButton.interactable = false;
            }
            else
            {
                base.ConfirmPressedHandler();
            }
        }
    }
}
