/*
 * Shows a lobby button for inviting Facebook friends only while the account is bound to Facebook,
 * the Facebook service is initialized and the player's level is at least 2. Pressing the button
 * subscribes to the friends-received and cancel events, starts a blocking long operation and
 * requests the invitable friends. Whichever of the two handlers runs first removes both
 * subscriptions and finishes the long operation. A received list opens the invite dialog, whose
 * confirm callback sends the localized invite message to the chosen IDs.
 */
using System.Collections.Generic;
using Assets.Scripts.Network;
using Assets.Scripts.Scenes.LongOperation;
using Assets.Scripts.Scenes.Start;
using Assets.Scripts.UI;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Scenes.Lobby
{
    public class InviteFriendsController : MonoBehaviour
    {
        [SerializeField] private Button _showInviteDialogButton;
    
        private IAuthService _authService;
        private FbService _fbService;
        private ILevelUpService _levelUpService;
        private ILongOperationService _longOperationService;
        private DialogManager _dialogManager;
    
        [Inject]
        private void Init( 
            IAuthService authService,
            FbService fbService,
            ILevelUpService levelUpService,
            ILongOperationService longOperationService,
            DialogManager dialogManager)
        {
            _authService = authService;
            _fbService = fbService;
            _levelUpService = levelUpService;
            _longOperationService = longOperationService;
            _dialogManager = dialogManager;
            _levelUpService.CurrentLevelReceived += OnLevelReceived;
            _levelUpService.NewLevelReached += OnLevelReceived;
            _showInviteDialogButton.onClick.AddListener(GetInvitableFriends);
            // The button stays hidden until the first level event decides its visibility.
            _showInviteDialogButton.gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            _levelUpService.CurrentLevelReceived -= OnLevelReceived;
            _levelUpService.NewLevelReached -= OnLevelReceived;
            _showInviteDialogButton.onClick.RemoveListener(GetInvitableFriends);
        }

        private void OnLevelReceived(object sender, System.EventArgs e)
        {
            // Re-evaluated on both the current-level and new-level events, so a player who goes
            // from level 1 to 2 sees the button appear once the other two conditions hold.
            _showInviteDialogButton.gameObject.SetActive(_authService.IsFacebookBound && 
                _fbService.IsInitialized && _levelUpService.CurrentLevel >= 2);
        }
    
        private void GetInvitableFriends()
        {
            _fbService.InvitableFriendsReceived += OnInvitableFriendsReceived;
            _longOperationService.LongOperationCanceled += OnInvitableFriendsRequestCanceled;
            // Started before the request so the lobby is blocked while waiting, and so a cancel
            // from the long-operation UI can detach the pending handler.
            _longOperationService.StartLongOperationImmediately(LongOperationType.LobbyRestRequest);
            _fbService.GetInvitableFriends(50, 200);
        }

        private void OnInvitableFriendsRequestCanceled(object sender, System.EventArgs e)
        {
            // Cancel path: detaches both handlers so a late friends response no longer opens the
            // dialog.
            _fbService.InvitableFriendsReceived -= OnInvitableFriendsReceived;
            _longOperationService.LongOperationCanceled -= OnInvitableFriendsRequestCanceled;
            _longOperationService.FinishLongOperation(LongOperationType.LobbyRestRequest);
        }

        private void OnInvitableFriendsReceived(object sender, InvitableFriendsReceivedArgs e)
        {
            _fbService.InvitableFriendsReceived -= OnInvitableFriendsReceived;
            _longOperationService.LongOperationCanceled -= OnInvitableFriendsRequestCanceled;
            _longOperationService.FinishLongOperation(LongOperationType.LobbyRestRequest);
            // The friends list is passed as dialog data, and SendInviteFriendRequest receives
            // whatever the dialog returns on confirm.
            _dialogManager.Show(Dialog.InviteFriends, e.Friends, SendInviteFriendRequest);
        }

        private void SendInviteFriendRequest(object data)
        {
            var receivers = data as List<string>;
            // Data that is not a List<string>, or an empty selection, sends no invite.
            if (receivers == null || receivers.Count == 0)
            {
                return;
            }
            _fbService.SendFriendInvite(ScriptLocalization.invite_friend_message, receivers);
        }
    }
}
