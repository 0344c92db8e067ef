// Stand-in for TextMesh Pro's TMP_InputField (library not available here): holds its text and raises onValueChanged when it changes.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        private string _text = string.Empty;

        private OnChangeEvent _onValueChanged = new OnChangeEvent();

        public OnChangeEvent onValueChanged
        {
            get { return _onValueChanged; }
            set { _onValueChanged = value; }
        }

        public string text
        {
            get { return _text; }
            set
            {
                var newText = value ?? string.Empty;
                if (_text == newText)
                {
                    return;
                }
                _text = newText;
                _onValueChanged.Invoke(newText);
            }
        }

        /// <summary>
        /// There is no on-screen keyboard or caret here; text arrives through the text property.
        /// </summary>
        public void ActivateInputField()
        {
        }
    }
}
