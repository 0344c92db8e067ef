/*
 * Timeline step for the playoff result. When started it ends the game process with the Normal
 * finish type, switches to the result screen and hands the timeline state to the playoff result
 * view. timeOffset and DurationSec are only logged, so a late start shows the same result.
 */
using System.Linq;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame.TimeLiners
{
    public class PlayoffResultHandler : MonoBehaviour, ITimeLineComponent
    {
        [SerializeField] private Results.PlayoffResultController _playoffResultController;

        private IGameProcessController _gameProcessController;
        private UI.ScreenManager _screenManager;

        public float DurationSec { get; set; }

        [Inject]
        private void Init(IGameProcessController gameProcessController, UI.ScreenManager screenManager)
        {
            _gameProcessController = gameProcessController;
            _screenManager = screenManager;
        }
        
        public void StartFrom(GameTimeLineDetector state, float timeOffset)
        {
            // The process is finished before the result screen is shown.
            _gameProcessController.FinishGameProcess(GameProcessFinishedType.Normal);
            Debug.LogFormat("Playoff result handler start from {0} / {1}", timeOffset, DurationSec);
            _screenManager.Show(UI.GameScreen.Result);
            _playoffResultController.Show(state);
        }
    }
}
