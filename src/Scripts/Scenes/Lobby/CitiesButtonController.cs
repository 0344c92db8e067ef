/*
 * Shows the help button, which opens the full tutorial dialog, only while the player's level is 5
 * or lower. It rechecks when the current level is received and when a new level is reached; level
 * 5 shows the button and level 6 hides it. Until either event fires, the button keeps its scene
 * state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Network;
using Assets.Scripts.Tutorial.Controller;

namespace Assets.Scripts.Scenes.Lobby
{
    public class CitiesButtonController : MonoBehaviour
    {
        [SerializeField] Button _helpButton;
        ILevelUpService _levelUpService;
        TutorialController _tutorialController;

        [Zenject.Inject]
        void Init(ILevelUpService levelUpService, TutorialController tutorialController)
        {
            _levelUpService = levelUpService;
            _tutorialController = tutorialController;
            _levelUpService.CurrentLevelReceived += OnCurrentLevelReceived;
            _levelUpService.NewLevelReached += OnNewLevelReached;
            // The listener is the tutorial controller's method itself, so OnDestroy can remove the
            // same delegate.
            _helpButton.onClick.AddListener(_tutorialController.ShowFullTutorialDialog);
        }

        void OnDestroy()
        {
            _levelUpService.CurrentLevelReceived -= OnCurrentLevelReceived;
            _levelUpService.NewLevelReached -= OnNewLevelReached;
            _helpButton.onClick.RemoveListener(_tutorialController.ShowFullTutorialDialog);
        }

        void OnCurrentLevelReceived(object sender, EventArgs e)
        {
            UpdateHelpButton();
        }

        void OnNewLevelReached(object sender, NewLevelReachedArgs e)
        {
            UpdateHelpButton();
        }

        void UpdateHelpButton()
        {
            _helpButton.gameObject.SetActive(_levelUpService.CurrentLevel <= 5);
        }
    }
}
