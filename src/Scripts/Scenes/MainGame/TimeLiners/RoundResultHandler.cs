/*
 * Timeline step after a round. It finishes the round in the game process, clears the entered word,
 * the char input and the buy panel, and switches to the result screen. The round result view is
 * shown only while the step still has time left.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Scenes.Results;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame.TimeLiners
{
    public class RoundResultHandler : MonoBehaviour, ITimeLineComponent
    {
        [SerializeField] private RoundResultController _roundResultController;
        [SerializeField] private BuyPanelVisibilityController _buyPanelVisibilityController;
        
        private ICharInputController _charInputController;
        private IEnteredWordController _enteredWordController;
        private IGameProcessController _gameProcessController;
        private UI.ScreenManager _screenManager;

        public float DurationSec { get; set; }

        [Inject]
        private void Init(ICharInputController charInputController, IEnteredWordController enteredWordController, IGameProcessController gameProcessController, UI.ScreenManager screenManager)
        {
            _enteredWordController = enteredWordController;
            _charInputController = charInputController;
            _gameProcessController = gameProcessController;
            _screenManager = screenManager;
        }
        
        
        public void StartFrom(GameTimeLineDetector state, float timeOffset)
        {
            // Finishing and cleanup run whatever the timeOffset.
            _gameProcessController.FinishGameRound();
            _enteredWordController.Cleanup();
            _charInputController.Cleanup();
            _buyPanelVisibilityController.Cleanup();
            _screenManager.Show(UI.GameScreen.Result);
            // Example: DurationSec 6 and timeOffset 2 show the round result with that offset
            // passed on, while timeOffset 6 or more leaves the result screen without round
            // results.
            if (timeOffset < DurationSec)
            {
                _roundResultController.Show(new RoundResult(state), timeOffset);
            }
        }
    }
}
