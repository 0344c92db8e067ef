/*
 * Opens the share/invite flow through IShareInviteFriendService when its button is pressed.
 */
using Assets.Scripts.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Scenes.Lobby {

    public class ShareInviteFriendsController : MonoBehaviour
    {
        [SerializeField]
        private Button _showInviteDialogButton;

        private IShareInviteFriendService _shareInviteFriendService;

        [Inject]
        private void Init(IShareInviteFriendService shareInviteFriendService)
        {
            _shareInviteFriendService = shareInviteFriendService;
        }

        private void OnEnable()
        {
            // The listener is added on enable and removed on disable, so disabling and re-enabling
            // the object leaves exactly one handler.
            _showInviteDialogButton.onClick.AddListener(ShowInviteDialogHandler);
        }

        private void OnDisable()
        {
            _showInviteDialogButton.onClick.RemoveListener(ShowInviteDialogHandler);
        }

        private void ShowInviteDialogHandler()
        {
            _shareInviteFriendService.Share();
        }
    }
}
