/*
 * One letter slot of an opponent's word. Setting Char displays the letter in upper case. Setting
 * State stores the state and fires the matching Animator trigger: "Hide", "Show" or "Open". When
 * there is no Animator or its object is inactive, the trigger is skipped but the state is still
 * stored.
 */
using System;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Scenes.MainGame
{
    public class OpponentCharController: MonoBehaviour
    {
        /// <summary>
        /// Состояния буквы в слове противника
        /// </summary>
        public enum CharState
        {
            /// <summary>
            /// Скрытая буква
            /// </summary>
            Hidden,

            /// <summary>
            /// Отображение буквы
            /// </summary>
            Shown,

            /// <summary>
            /// Буква раскрыта
            /// </summary>
            Opened
        }

        #region Serialized fields
        [SerializeField] 
        private TextMeshProUGUI _charText;
        #endregion

        public Animator Animator;
        private char _char;
        /// <summary>
        /// A value set on the serialized field is the starting state and plays no animation,
        /// because only the State setter fires triggers.
        /// </summary>
        [SerializeField]
        private CharState _state;

        public char Char
        {
            get => _char;
            set
            {
                _char = value;
                // Invariant casing keeps the displayed letter independent of the device culture.
                _charText.text = value.ToString().ToUpperInvariant();
            }
        }

        public CharState State
        {
            get => _state;
            set
            {
                _state = value;
                switch (value)
                {
                    case CharState.Hidden:
                        ToState("Hide");
                        break;
                    case CharState.Shown:
                        ToState("Show");
                        break;
                    case CharState.Opened:
                        ToState("Open");
                        break;
                    default:
                        // Only an integer cast outside the three members lands here, and _state
                        // has already been assigned by then.
                        throw new ArgumentOutOfRangeException(nameof(value), value, null);
                }
            }
        }

        private void ToState(string trigger)
        {
            // A state set while the object is inactive is stored, but its animation is not
            // replayed when the object becomes active.
            if (Animator != null && Animator.gameObject.activeInHierarchy)
            {
                Animator.SetTrigger(trigger);
            }
        }
    }
}
