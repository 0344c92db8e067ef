using System;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.UI;
using UnityEngine;

namespace Assets.Scripts.Tutorial.Controller
{
    /// <summary>
    /// Opens the how-to-play dialogs: the full tutorial on request (settings help, cities help
    /// button), and the first tutorial once per device, the first time the lobby opens.
    /// </summary>
    public class TutorialController
    {
        /// <summary>
        /// PlayerPrefs flag set when the first tutorial has been shown on this device.
        /// </summary>
        private const string FIRST_TUTORIAL_SHOWN_PREFS_KEY = "first_tutorial_shown";

        private readonly DialogManager _dialogManager;
        private readonly IGameController _gameController;

        public TutorialController(DialogManager dialogManager, IGameController gameController)
        {
            _dialogManager = dialogManager;
            _gameController = gameController;

            if (!PlayerPrefs.HasKey(FIRST_TUTORIAL_SHOWN_PREFS_KEY))
            {
                _gameController.LobbyActivated += OnLobbyActivated;
            }
        }

        public void ShowFullTutorialDialog()
        {
            _dialogManager.Show(Dialog.FullTutorial);
        }

        private void OnLobbyActivated(object sender, EventArgs e)
        {
            _gameController.LobbyActivated -= OnLobbyActivated;
            // The flag is written first, so the dialog opens once even if it is dismissed at once.
            PlayerPrefs.SetInt(FIRST_TUTORIAL_SHOWN_PREFS_KEY, 1);
            _dialogManager.Show(Dialog.FirstTutorial);
        }
    }
}
