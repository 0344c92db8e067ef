/*
 * Wires the lobby's play-with-friends button to the dialog manager. Init, called by Zenject
 * injection, stores the manager and subscribes the button; OnDestroy removes the listener.
 */
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Scenes.Lobby
{
    /// <summary>
    /// The lobby's play-with-friends button: opens the private-table dialog.
    /// </summary>
    public class PlayWithFriendsController : MonoBehaviour
    {
        [SerializeField] private Button _playWithFriendsButton;

        private DialogManager _dialogManager;

        [Inject]
        private void Init(DialogManager dialogManager)
        {
            _dialogManager = dialogManager;
            _playWithFriendsButton.onClick.AddListener(ShowDialog);
        }

        private void OnDestroy()
        {
            _playWithFriendsButton.onClick.RemoveListener(ShowDialog);
        }

        private void ShowDialog()
        {
            // Opening is left to DialogManager; nothing here checks whether the dialog is already
            // open.
            _dialogManager.Show(Dialog.PlayWithFriends);
        }
    }
}
