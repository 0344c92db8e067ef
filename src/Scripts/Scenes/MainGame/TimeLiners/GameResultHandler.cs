/*
 * A timeline component that, when its turn starts, ends the game process as a normal finish and
 * switches to the result screen. It passes the timeline state it receives to the result
 * controller, which builds the results view from it.
 */
using Assets.Scripts.Scenes.Results;
using Assets.Scripts.UI;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame.TimeLiners
{
    public class GameResultHandler: MonoBehaviour, ITimeLineComponent
    {
        [SerializeField]
        private GameResultController _gameResultController = null;
        
        private IGameProcessController _gameProcessController;
        private ScreenManager _screenManager;
        
        public float DurationSec { get; set; }

        [Inject]
        private void Init(IGameProcessController gameProcessController, ScreenManager screenManager)
        {
            _gameProcessController = gameProcessController;
            _screenManager = screenManager;
        }

        public void StartFrom(GameTimeLineDetector state, float timeOffset)
        {
            // The game process is finished before the screen changes, so the process has stopped
            // when the results appear. timeOffset and DurationSec are only logged here.
            _gameProcessController.FinishGameProcess(GameProcessFinishedType.Normal);
            Debug.LogFormat("Game result handler start from {0} / {1}", timeOffset, DurationSec);
            _screenManager.Show(GameScreen.Result);
            _gameResultController.Show(state);
        }
    }
}
