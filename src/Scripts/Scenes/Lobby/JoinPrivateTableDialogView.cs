/*
 * A dialog for joining a private table by room code. On Show it takes the first arena flagged
 * private and sets up the code entry from the board width and the digit picker from that arena's
 * available digits. A completed word is stored as the room code, a private-game long operation
 * starts, and the game controller is asked to play that arena with the code. The search data
 * provider then ends the long operation in one of two ways: the start of the player search closes
 * the dialog, or a join error leaves it open and shows an error that includes the code.
 */
using System.Linq;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.Scenes.LongOperation;
using Assets.Scripts.Scenes.MainGame;
using Assets.Scripts.UI;
using I2.Loc;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.Lobby
{
    public class JoinPrivateTableDialogView : MessageBoxBase
    {
        [SerializeField] private TableNumberController _tableNumberController;
        [SerializeField] private DigitsController _digitsController;

        private IResourceService _resourceService;
        private IGameController _gameController;
        private ISearchScreenDataProvider _searchScreenDataProvider;
        private ILongOperationService _longOperationService;
        private DialogManager _dialogManager;
        
        /// <summary>
        /// Stays null until Show finds a private arena; entered words are ignored while it is null.
        /// </summary>
        private Assets.Scripts.Domain.Dto.Resources.ArenaResourceDto _arena;
        /// <summary>
        /// Kept only so the join-error message can quote the code the player tried.
        /// </summary>
        private string _roomCode;
        
        [Inject]
        private void Init(
            IResourceService resourceService,
            IGameController gameController,
            ISearchScreenDataProvider searchScreenDataProvider,
            ILongOperationService longOperationService,
            DialogManager dialogManager
        )
        {
            _resourceService = resourceService;
            _gameController = gameController;
            _searchScreenDataProvider = searchScreenDataProvider;
            _longOperationService = longOperationService;
            _dialogManager = dialogManager;
            // These subscriptions last for the whole lifetime of the view, so the handlers also
            // run for events raised while the dialog is closed.
            _searchScreenDataProvider.StartSearchPlayers += OnStartSearchPlayers;
            _searchScreenDataProvider.JoinRoomError += OnJoinRoomError;
            _tableNumberController.WordEntered += OnWordEntered;
        }
        
        protected override void OnDestroy()
        {
            base.OnDestroy();
            _searchScreenDataProvider.StartSearchPlayers -= OnStartSearchPlayers;
            _searchScreenDataProvider.JoinRoomError -= OnJoinRoomError;
        }

        public override void Show()
        {
            // If more than one arena is flagged private, the first one in the list is used; if
            // none is, an error is logged and the dialog stays hidden.
            _arena = _resourceService.AllArenas.FirstOrDefault(a => a.PrivateArena);
            if (_arena == null)
            {
                Debug.LogError("No private arena info in resources");
                return;
            }
            // Cleared so a failed attempt in an earlier session is not quoted.
            _roomCode = null;
            _tableNumberController.Init(Consts.BoardWidth);
            _digitsController.Init(_arena.AvailableDigits);
            base.Show();
        }

        private void OnWordEntered(object sender, WordEnteredArgs e)
        {
            if (_arena == null)
            {
                return;
            }
            _roomCode = e.Word;
            _longOperationService.StartLongOperation(LongOperationType.PrivateGame);            
            _gameController.SelectArenaToPlay(_arena.Info.Id, _roomCode);
        }

        private void OnStartSearchPlayers(object sender, GameStartingArgs e)
        {
            _longOperationService.FinishLongOperation(LongOperationType.PrivateGame);
            Close();
        }
        
        private void OnJoinRoomError(object sender, RoomErrorArgs e)
        {
            _longOperationService.FinishLongOperation(LongOperationType.PrivateGame);
            
            // The localized template gets the room code inserted; for example, code 1234 appears
            // in the explanation text.
            var text = string.Format(ScriptLocalization.private_arena_join_error_explanation, _roomCode);
            var title = ScriptLocalization.private_arena_join_error_title;
            _dialogManager.Get(Dialog.CommonError).Show(text, title, "OK");
        }
    }
}
