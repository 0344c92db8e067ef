/*
 * Name entry dialog that keeps its confirm button disabled and grayed until the input holds at
 * least MIN_NAME_LENGTH characters, then hands the text to NameEntered listeners on confirm.
 */
using System;
using Assets.Scripts.UI;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Scenes.Lobby
{
    public class EnterNameDialogView : MessageBoxBase
    {
        /// <summary>
        /// Starts with an empty handler so raising it needs no null check.
        /// </summary>
        public event Action<string> NameEntered = v => { };

        [SerializeField] private TMP_InputField _inputField;
        [SerializeField] private GrayScaleEffect _okButtonGrayScaleEffect;

        private string _currentName;
        private const int MIN_NAME_LENGTH = 3;

        /// <summary>
        /// The change listener is attached only while the dialog is enabled, so edits made while it
        /// is disabled are not tracked.
        /// </summary>
        private void OnEnable()
        {
            _inputField.onValueChanged.AddListener(OnValueChangedHandler);
        }

        private void OnDisable()
        {
            _inputField.onValueChanged.RemoveListener(OnValueChangedHandler);
        }


        private void OnValueChangedHandler(string currentName)
        {
            _currentName = currentName;
            ValidateCurrentName();
        }

        private void ValidateCurrentName()
        {
            if (_currentName.Length >= MIN_NAME_LENGTH)
            {
                EnableOkButton();
                return;
            }

            DisableOkButton();
        }

        private void DisableOkButton()
        {
            ConfirmButton.interactable = false;
            _okButtonGrayScaleEffect.EffectAmount = 1f;
        }

        private void EnableOkButton()
        {
            ConfirmButton.interactable = true;
            _okButtonGrayScaleEffect.EffectAmount = 0f;
        }

        /// <summary>
        /// Starts each showing with a disabled button and an empty, focused input field.
        /// </summary>
        public override void Show()
        {
            base.Show();
            DisableOkButton();
            _inputField.text = string.Empty;
            _inputField.ActivateInputField();
        }

        /// <summary>
        /// Passes the last text seen by the change handler.
        /// </summary>
        protected override void OnConfirmed(EventArgs args)
        {
            NameEntered(_currentName);
        }
    }
}
