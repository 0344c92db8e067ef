/*
 * Base popup that shows and hides itself through ShowHideView, fills in the message, caption and
 * button labels, and reports confirm or cancel through C# events and inspector UnityEvents.
 * Zenject calls Init, which stores the back button service and wires the button clicks; OnDestroy
 * removes those listeners. Show registers the box with the back button service and moves it to the
 * front before making it visible, and Close hides it and unregisters it. Show overloads that take
 * more strings set their extra labels and pass on to shorter overloads, ending at the
 * parameterless Show.
 */
using Assets.Scripts.BackButton;
using Assets.Scripts.UI.Utils;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.UI
{
    public class MessageBoxBase : MonoBehaviour, IBackButtonHandler
    {
        public event EventHandler Canceled;
        public event EventHandler Confirmed;
        public event EventHandler Shown;

        [SerializeField]
        protected string _screenName;

        public Button CloseButton;
        public Button ConfirmButton;

        protected IBackButtonService BackButtonService;

        [SerializeField]
        private TextMeshProUGUI _messagePro;
        [SerializeField]
        private TextMeshProUGUI _captionPro;

        public string MessageText
        {
            set
            {
                if (_messagePro != null)
                {
                    _messagePro.SetText(value);
                }
            }
        }

        public string CaptionText
        {
            set
            {
                if (_captionPro != null)
                {
                    _captionPro.SetText(value);
                }
            }
        }

        [SerializeField]
        private float _showTime = 0.3f;

        [SerializeField]
        private float _hideTime = 0.3f;

        [Header("Times")]

        [SerializeField]
        private ShowHideView _showHideView;

        /// <summary>
        /// Visibility is read from activeSelf, and the setter starts a transition only when the
        /// requested state differs from it, so setting the current state again does nothing.
        /// </summary>
        public virtual bool IsShown
        {
            get
            {
                return gameObject.activeSelf;
            }
            protected set
            {
                if (value && !gameObject.activeSelf)
                {
                    _showHideView.Show(_showTime);
                    return;
                }
                if (!value && gameObject.activeSelf)
                {
                    _showHideView.Hide(_hideTime);
                }
            }
        }

        public virtual string BackButtonHandlerId
        {
            get
            {
                return _screenName;
            }
        }

        /// <summary>
        /// Button references are read only here, at injection time, so a button assigned after
        /// injection gets no click listener.
        /// </summary>
        [Inject]
        private void Init(IBackButtonService backButtonService)
        {
            BackButtonService = backButtonService;

            if (CloseButton != null)
            {
                CloseButton.onClick.AddListener(ClosePressedHandler);
            }
            if (ConfirmButton != null)
            {
                ConfirmButton.onClick.AddListener(ConfirmPressedHandler);
            }
        }

        protected virtual void OnDestroy()
        {
            if (CloseButton != null)
            {
                CloseButton.onClick.RemoveListener(ClosePressedHandler);
            }
            if (ConfirmButton != null)
            {
                ConfirmButton.onClick.RemoveListener(ConfirmPressedHandler);
            }
        }

        public string ConfirmButtonText
        {
            set
            {
                SetTextInChildren(ConfirmButton, value);
            }
        }

        public string CloseButtonText
        {
            set
            {
                SetTextInChildren(CloseButton, value);
            }
        }

        /// <summary>
        /// Unity's GetComponentInChildren checks the component's own GameObject and then its
        /// descendants, and returns the first active TextMeshProUGUI it finds; if there is none,
        /// the label is left unchanged.
        /// </summary>
        private static void SetTextInChildren(Component component, string textStr)
        {
            if (component == null)
                return;

            var pro = component.GetComponentInChildren<TextMeshProUGUI>();
            if (pro != null)
            {
                pro.text = textStr;
            }
        }

        protected virtual void OnConfirmed(EventArgs args)
        {
            EventHandler handler = Confirmed;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// Close runs before Confirmed is raised, so listeners see the box already hidden and
        /// unregistered, and a listener that calls Show again is not undone afterwards.
        /// </summary>
        protected virtual void ConfirmPressedHandler()
        {
            Close();
            OnConfirmed(EventArgs.Empty);
            if (OnConfirmedEvent != null)
            {
                OnConfirmedEvent.Invoke();
            }
        }

        /// <summary>
        /// BackButtonService is set only in Init, so calling Close or Show before injection throws
        /// a null reference.
        /// </summary>
        public virtual void Close()
        {
            IsShown = false;
            BackButtonService.UnRegister(this);
        }

        protected virtual void OnCanceled()
        {
            EventHandler handler = Canceled;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Mirrors the confirm path: the box closes first, then Canceled fires, then
        /// OnCanceledEvent.
        /// </summary>
        protected virtual void ClosePressedHandler()
        {
            Close();
            OnCanceled();
            if (OnCanceledEvent != null)
            {
                OnCanceledEvent.Invoke();
            }
        }

        /// <summary>
        /// SetAsLastSibling moves the box after its siblings under the same parent, so a UI canvas
        /// draws it over them.
        /// </summary>
        public virtual void Show()
        {
            BackButtonService.Register(this);
            gameObject.transform.SetAsLastSibling();

            IsShown = true;
            OnShown();
        }

        public virtual void Show(string message)
        {
            MessageText = message;
            Show();
        }

        public virtual void Show(string message, string caption)
        {
            CaptionText = caption;
            Show(message);
        }

        public virtual void Show(object dataObject, Action<object> onConfirm)
        {
            Show();
        }

        public virtual void Show(string message, string caption, string confirmText)
        {
            ConfirmButtonText = confirmText;
            Show(message, caption);
        }

        public virtual void Show(string message, string caption, string confirmText, object dataObject, Action<object> onConfirm)
        {
            Show(message, caption, confirmText);
        }

        /// <summary>
        /// For example, Show("Quit?", "Exit", "Yes", "No") sets the close label to "No", the
        /// confirm label to "Yes", the caption to "Exit" and the message to "Quit?", then registers
        /// and shows the box.
        /// </summary>
        public virtual void Show(string message, string caption, string confirmText, string closeText)
        {
            CloseButtonText = closeText;
            Show(message, caption, confirmText);
        }

        protected virtual void OnShown()
        {
            EventHandler handler = Shown;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public virtual void OnBackButtonPressed()
        {
            // Only activeSelf of the close button is checked, so a box whose close button is
            // hidden or missing ignores back presses and stays open.
            if (CloseButton == null || !CloseButton.gameObject.activeSelf)
            {
                return;
            }
            // Unregistered first: closing can show the next queued popup in this box, which
            // registers it again. Runs the same listeners as a tap, so ClosePressedHandler raises
            // Canceled and OnCanceledEvent.
            BackButtonService.UnRegister(this);
            CloseButton.onClick.Invoke();
        }

        /// <summary>
        /// Raised after the matching C# event, from ConfirmPressedHandler and ClosePressedHandler,
        /// so handlers wired in the inspector run last.
        /// </summary>
        public UnityEngine.Events.UnityEvent OnConfirmedEvent;
        public UnityEngine.Events.UnityEvent OnCanceledEvent;
    }
}
