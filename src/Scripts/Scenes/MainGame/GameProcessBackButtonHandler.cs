/*
 * Makes the back button mean "exit game" while a game process is running. The handler registers
 * itself with the back button service when a process starts and unregisters when it finishes, and
 * a press opens the exit-game dialog.
 */
using System;
using Assets.Scripts.BackButton;
using Assets.Scripts.UI;

namespace Assets.Scripts.Scenes.MainGame
{
    public class GameProcessBackButtonHandler : IDisposable, IBackButtonHandler
    {
        private readonly IBackButtonService _backButtonService;
        private readonly IGameProcessController _gameProcessController;
        private readonly DialogManager _dialogManager;

        /// <summary>
        /// Identifier that this handler reports to the back button service.
        /// </summary>
        public string BackButtonHandlerId => "game";

        public GameProcessBackButtonHandler(IBackButtonService backButtonService, IGameProcessController gameProcessController, DialogManager dialogManager)
        {
            _gameProcessController = gameProcessController;
            _backButtonService = backButtonService;
            _dialogManager = dialogManager;

            _gameProcessController.GameProcessFinished += OnGameProcessFinished;
            _gameProcessController.StartingGameProcess += OnStartingGameProcess;
        }

        /// <summary>
        /// Detaches from the controller's events so they can no longer register or unregister this
        /// handler after disposal.
        /// </summary>
        public void Dispose()
        {
            if (_gameProcessController != null)
            {
                _gameProcessController.StartingGameProcess -= OnStartingGameProcess;
                _gameProcessController.GameProcessFinished -= OnGameProcessFinished;
            }
        }

        private void OnStartingGameProcess(object sender, EventArgs e)
        {
            _backButtonService.Register(this);
        }

        private void OnGameProcessFinished(object sender, GameProcessFinishedArgs e)
        {
            _backButtonService.UnRegister(this);
        }
        
        public void OnBackButtonPressed()
        {
            _dialogManager.Show(Dialog.ExitGame);
        }
    }
}
