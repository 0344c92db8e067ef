/*
 * On/off toggle driven by a button. Each click flips the state, raises a serializable bool event,
 * and moves the handle right when on and left when off. The click listener is added in Start and
 * removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.UI.Utils;
using System;
using UnityEngine.Events;

namespace Assets.Scripts.UI
{
    public class Switch : MonoBehaviour
    {
        [SerializeField]
        private RectTransform _handleRect;
        [SerializeField]
        private Button _clickArea;
        [SerializeField]
        private bool _isOn;

        public ValueChangedEvent OnValueChangedEvent;


        public bool isOn
        {
            get { return _isOn; }
            set { 
                // The event and visuals update only on a real change, so setting the current value
                // again raises nothing. The event fires before the handle moves.
                if(PropertySetter.SetStruct(ref _isOn, value))
                {
                    OnValueChanged(value);
                    UpdateVisuals();
                }
            }
        }

        public bool interactable
        {
            // Reports false when no click area is assigned, and setting it then does nothing.
            get { return _clickArea != null && _clickArea.interactable;  }
            set {
                if(_clickArea != null)
                    _clickArea.interactable = value;
            }
        }

        private void OnValueChanged(bool value)
        {
            if (OnValueChangedEvent != null)
                OnValueChangedEvent.Invoke(value);
        }

        private void UpdateVisuals()
        {
            if(_handleRect != null)
            {
                Vector2 pos = _handleRect.anchoredPosition;
                // Keeps the handle's horizontal distance from its anchor and only flips the sign.
                // For example, x = -30 becomes 30 when switched on.
                pos.x = Mathf.Abs(pos.x) * (_isOn ? 1 : -1);
                _handleRect.anchoredPosition = pos;
            }
        }

        void Start()
        {
            if(_clickArea != null)
            {
                _clickArea.onClick.AddListener(OnClick);
            }
        }

        void OnDestroy()
        {
            if(_clickArea != null)
            {
                _clickArea.onClick.RemoveListener(OnClick);
            }
        }

        private void OnClick()
        {
            isOn = !isOn;
        }


        [Serializable]
        public class ValueChangedEvent : UnityEvent<bool> { }

    }
}
