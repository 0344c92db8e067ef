using System.Linq;
using Assets.Scripts.Network;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Scenes.Lobby
{
    /// <summary>
    /// Private tables: create a room at the private arena, or open the dialog that joins one by
    /// its code.
    /// </summary>
    public class PlayWithFriendsDialogView : MessageBoxBase
    {
        [SerializeField] private Button _createButton;
        [SerializeField] private Button _joinButton;

        private IGameController _gameController;
        private IResourceService _resourceService;
        private DialogManager _dialogManager;

        [Inject]
        private void Init(IGameController gameController, IResourceService resourceService, DialogManager dialogManager)
        {
            _gameController = gameController;
            _resourceService = resourceService;
            _dialogManager = dialogManager;

            _createButton.onClick.AddListener(CreateRoom);
            _joinButton.onClick.AddListener(JoinRoom);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _createButton.onClick.RemoveListener(CreateRoom);
            _joinButton.onClick.RemoveListener(JoinRoom);
        }

        /// <summary>
        /// Selecting the private arena with no code makes the search screen create a new room.
        /// </summary>
        private void CreateRoom()
        {
            var arena = _resourceService.AllArenas.FirstOrDefault(a => a.PrivateArena);
            if (arena == null)
            {
                Debug.LogError("No private arena info in resources");
                return;
            }
            Close();
            _gameController.SelectArenaToPlay(arena.Info.Id);
        }

        private void JoinRoom()
        {
            Close();
            _dialogManager.Show(Dialog.JoinPrivateTable);
        }
    }
}
