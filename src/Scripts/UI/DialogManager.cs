/*
 * Maps each Dialog enum value to a message box instance assigned in the inspector. Awake fills the
 * dictionary from the serialized fields. Every Get, Show and Close call indexes that dictionary,
 * so none of them should run before Awake. The Show overloads pass data and a confirm callback to
 * the box, one of them also passing a message, caption and confirm text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class DialogManager : MonoBehaviour
    {
        /// <summary>
        /// Each serialized field here is registered under one Dialog key in Awake; a new dialog
        /// needs a field, an enum member and an Add call.
        /// </summary>
        [SerializeField]
        private MessageBoxBase _commonErrorDialog;

        [SerializeField]
        private MessageBoxBase _connectFacebookDialog;

        [SerializeField]
        private MessageBoxBase _followFacebookDialog;

        [SerializeField]
        private MessageBoxBase _inviteFriendsDialog;

        [SerializeField]
        private MessageBoxBase _lobbyReturningRejected;

        [SerializeField]
        private MessageBoxBase _fullTutorialDialog;

        [SerializeField]
        private MessageBoxBase _firstTutorialDialog;

        [SerializeField]
        private MessageBoxBase _exitGameDialog;

        [SerializeField]
        private MessageBoxBase _notEnoughtMoneyDialog;

        [SerializeField]
        private MessageBoxBase _questHelpDialog;

        [SerializeField]
        private MessageBoxBase _joinPrivateTableDialog;

        [SerializeField]
        private MessageBoxBase _wordDefinitionDialog;

        [SerializeField]
        private MessageBoxBase _freeCoinsNotReadyDialog;

        [SerializeField]
        private MessageBoxBase _freeCoinsIsReadyDialog;

        [SerializeField]
        private MessageBoxBase _profileDialog;

        [SerializeField]
        private MessageBoxBase _arenaRulesDialog;

        [SerializeField]
        private MessageBoxBase _preloaderDialog;

        [SerializeField]
        private MessageBoxBase _loadingDialog;

        [SerializeField]
        private MessageBoxBase _localizationDialog;

        [SerializeField]
        private MessageBoxBase _rateAppDialog;

        [SerializeField]
        private MessageBoxBase _playWithFriendsDialog;

        [SerializeField]
        private MessageBoxBase _tilesHelpDialog;

        [SerializeField]
        private MessageBoxBase _achievementsDialog;
        [SerializeField]
        private MessageBoxBase _enterNameDialog;

        /// <summary>
        /// Filled once in Awake, with one box per Dialog key.
        /// </summary>
        private readonly Dictionary<Dialog, MessageBoxBase> _dialogs = new Dictionary<Dialog, MessageBoxBase>();

        /// <summary>
        /// Dictionary.Add throws ArgumentException when a key is added twice, so each Dialog value
        /// may appear in only one Add. A field left unassigned is still added, with a null value,
        /// and any later Show or Close on that key throws NullReferenceException.
        /// </summary>
        private void Awake()
        {
            _dialogs.Add(Dialog.CommonError, _commonErrorDialog);
            _dialogs.Add(Dialog.ConnectFacebook, _connectFacebookDialog);
            _dialogs.Add(Dialog.FollowFacebook, _followFacebookDialog);
            _dialogs.Add(Dialog.InviteFriends, _inviteFriendsDialog);
            _dialogs.Add(Dialog.LobbyReturningRejected, _lobbyReturningRejected);
            _dialogs.Add(Dialog.FullTutorial, _fullTutorialDialog);
            _dialogs.Add(Dialog.FirstTutorial, _firstTutorialDialog);
            _dialogs.Add(Dialog.ExitGame, _exitGameDialog);
            _dialogs.Add(Dialog.NotEnoughtMoney, _notEnoughtMoneyDialog);
            _dialogs.Add(Dialog.QuestHelp, _questHelpDialog);
            _dialogs.Add(Dialog.JoinPrivateTable, _joinPrivateTableDialog);
            _dialogs.Add(Dialog.WordDefinition, _wordDefinitionDialog);
            _dialogs.Add(Dialog.FreeCoinsNotReady, _freeCoinsNotReadyDialog);
            _dialogs.Add(Dialog.FreeCoinsIsReady, _freeCoinsIsReadyDialog);
            _dialogs.Add(Dialog.Profile, _profileDialog);
            _dialogs.Add(Dialog.ArenaRules, _arenaRulesDialog);
            _dialogs.Add(Dialog.Preloader, _preloaderDialog);
            _dialogs.Add(Dialog.Loading, _loadingDialog);
            _dialogs.Add(Dialog.Localization, _localizationDialog);
            _dialogs.Add(Dialog.RateApp, _rateAppDialog);
            _dialogs.Add(Dialog.PlayWithFriends, _playWithFriendsDialog);
            _dialogs.Add(Dialog.TilesHelp, _tilesHelpDialog);
            _dialogs.Add(Dialog.Achievements, _achievementsDialog);
            _dialogs.Add(Dialog.EnterName, _enterNameDialog);
        }

        /// <summary>
        /// Non-generic shortcut that returns the box typed as the base class.
        /// </summary>
        public MessageBoxBase Get(Dialog dialogType)
        {
            return Get<MessageBoxBase>(dialogType);
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for a Dialog not added in Awake, and the cast
        /// throws InvalidCastException when the box is not a T; e.g.
        /// Get&lt;ExitGameDialogView&gt;(Dialog.ExitGame) works only if _exitGameDialog holds that
        /// component.
        /// </summary>
        public T Get<T>(Dialog dialogType) where T : MessageBoxBase
        {
            return (T)_dialogs[dialogType];
        }

        /// <summary>
        /// data and onConfirm are passed through unchanged; what they mean is up to the box's own
        /// Show.
        /// </summary>
        public void Show(Dialog dialog, object data = null, Action<object> onConfirm = null)
        {
            _dialogs[dialog].Show(data, onConfirm);
        }

        /// <summary>
        /// Passes the message, caption and confirm text through unchanged together with data and
        /// onConfirm.
        /// </summary>
        public void Show(Dialog dialog, string message, string caption, string confirmText, object data = null, Action<object> onConfirm = null)
        {
            _dialogs[dialog].Show(message, caption, confirmText, data, onConfirm);
        }

        /// <summary>
        /// Like Show, throws KeyNotFoundException for a Dialog that was never registered.
        /// </summary>
        public void Close(Dialog dialog)
        {
            _dialogs[dialog].Close();
        }
    }
}
