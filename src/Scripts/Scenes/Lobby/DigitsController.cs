/*
 * Keeps a row of letter tiles in step with a word entered through the table number controller.
 * Init builds the tiles from a char set. Pressing an Enabled tile empties it, moves the single
 * Enter marker onto it and forwards it to the controller. The controller's CharRemoved and
 * WordEntered events then return one char or reset all tiles, and every state change raises
 * CharSetChanged with the current tile array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Scenes.MainGame;
using JetBrains.Annotations;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Scenes.Lobby
{
    public class DigitsController : MonoBehaviour, ICharPressHandler
    {
        [SerializeField] private CharFactory _charFactory;
        [UsedImplicitly] [SerializeField] private TableNumberController _tableNumerController;

        public char[] CharSet { get; private set; }
        public Transform Parent;

        public event EventHandler<CharSetChangedArgs> CharSetChanged;
        private CharController[] _chars;

        private void Awake()
        {
            _tableNumerController.CharRemoved += EnteredWordControllerOnCharRemoved;
            _tableNumerController.WordEntered += EnteredWordControllerOnWordEntered;
        }

        private void EnteredWordControllerOnWordEntered(object sender,
                                                        WordEnteredArgs wordEnteredArgs)
        {
            ResetDigits();
        }

        private void EnteredWordControllerOnCharRemoved(object sender, CharRemovedArgs e)
        {
            Back(e);
        }

        private void Back(CharRemovedArgs args)
        {
            // Finds the tile the removed char came from by its ReturnIndex; First throws when no
            // tile matches.
            var returnedChar = _chars.First(c => c.ReturnIndex == args.CharSetIndex);
            // Evaluated before the returned tile is set to Enabled, so that tile still counts if
            // it is Empty.
            bool shouldEnter = GetShouldBeEnter();
            returnedChar.CurrentChar = args.Value;
            returnedChar.State = CharState.Enabled;
            if (shouldEnter)
            {
                if (_chars.All(c => c.State != CharState.Enter))
                {
                    // Example with Enabled, Empty, Enabled, Empty: the first Empty is at index 1
                    // and the last Enabled at 2, so HasSpaceInChars is true and the marker lands
                    // on the last Empty, index 3; otherwise the first Empty gets it.
                    var dest = HasSpaceInChars() ? _chars.Last(c => c.State == CharState.Empty) : _chars.First(c => c.State == CharState.Empty);
                    dest.State = CharState.Enter;
                }
            }
            else
            {
                var enter = _chars.FirstOrDefault(c => c.State==CharState.Enter);
                if(enter!=null)
                    enter.State = CharState.Empty;
            }

            OnCharSetChanged();
        }

        /// <summary>
        /// True only when an Empty tile exists and either no tile is Enabled or the last Enabled
        /// tile comes after the first Empty one.
        /// </summary>
        private bool HasSpaceInChars()
        {
            CharController firstEmpty = _chars.FirstOrDefault(c => c.State == CharState.Empty);
            if (firstEmpty == null)
            {
                return false;
            }
            CharController lastEnabled = _chars.LastOrDefault(c => c.State == CharState.Enabled);
            if (lastEnabled==null)
            {
                return true;
            }

            var chars = _chars.ToList();
            return chars.IndexOf(lastEnabled) > chars.IndexOf(firstEmpty);
        }

        public void Init(IEnumerable<char> chars)
        {
            // Destroys any earlier tiles first, which raises CharSetChanged once with a null array
            // before the new tiles are announced.
            Cleanup();
            CharSet = chars.ToArray();
            _chars = _charFactory.CreateChars(CharSet,Parent, CharState.Enabled, false, this, _tableNumerController);
            OnCharSetChanged();
        }

        public void Cleanup()
        {
            if (_chars != null)
            {
                foreach (CharController c in _chars)
                {
                    Object.DestroyImmediate(c.gameObject);
                }
            }
            _chars = null;
            OnCharSetChanged();
        }

        public void OnCharPressed(CharController charController)
        {
            if (charController.State != CharState.Enabled)
            {
                return;
            }
            var enter = _chars.FirstOrDefault(c => c.State == CharState.Enter);
            if (enter)
            {
                enter.State = CharState.Empty;
            }
            charController.State = CharState.Empty;
            // The pressed tile was just set to Empty, so this check holds and that tile always
            // ends as Enter.
            if (GetShouldBeEnter())
            {
                charController.State = CharState.Enter;
            }

            _tableNumerController.NotifyCharPressed(charController);
            OnCharSetChanged();
        }

        private bool GetShouldBeEnter()
        {
            return _chars.Count(c => c.State == CharState.Empty) >= 1;
        }

        protected virtual void OnCharSetChanged()
        {
            CharSetChanged?.Invoke(this, new CharSetChangedArgs(_chars, null));
        }

        /// <summary>
        /// Restores each tile's char from CharSet by position and re-enables every tile, so CharSet
        /// needs at least as many entries as there are tiles.
        /// </summary>
        public void ResetDigits()
        {
            var index = 0;
            foreach (var charController in _chars)
            {
                charController.CurrentChar = CharSet[index++];
            }

            foreach (var charController in _chars.Where(c=>c.State!=CharState.Enabled))
            {
                charController.State = CharState.Enabled;
            }
            OnCharSetChanged();
        }
    }
}
