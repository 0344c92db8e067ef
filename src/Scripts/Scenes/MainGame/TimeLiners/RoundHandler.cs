/*
 * Timeline step for the playing part of a round. Starting it tells the game process the round has
 * begun, shows the power-up and game UI, runs the game timer with this step's duration and offset,
 * and enables char input. A sound plays when the timer enters the Middle or Finish part of a
 * round, unless the selected arena disables round parts.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Scenes.Domain;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame.TimeLiners
{
    public class RoundHandler : MonoBehaviour, ITimeLineComponent
    {
        [SerializeField] private ShowHideAnimationHelper _powerUpsAnimator;
        [SerializeField] private ShowHideAnimationHelper _gameUiAnimator;
        [SerializeField] private AudioSource _onPartChangedSfx;
        
        private IGameProcessController _gameProcessController;
        private GameTimer _gameTimer;
        private CharSetController _charSetController;
        private IGameController _gameController;

        public float DurationSec { get; set; }

        [Inject]
        private void Init(IGameProcessController gameProcessController, 
            GameTimer gameTimer, 
            CharSetController charSetController, 
            IGameController gameController)
        {
            _gameProcessController = gameProcessController;
            _gameTimer = gameTimer;
            _charSetController = charSetController;
            _gameController = gameController;
            // Unsubscribed in OnDestroy.
            _gameTimer.PartChanged += OnTimerPartChanged;
        }

        private void OnDestroy()
        {
            _gameTimer.PartChanged -= OnTimerPartChanged;
        }

        private void OnTimerPartChanged(object sender, TimerPartChangedArgs args)
        {
            // Any part other than Middle or Finish is ignored.
            if (args.NewPart != RoundPart.Middle && args.NewPart != RoundPart.Finish)
            {
                return;
            }
            
            // The arena setting is read at each part change, not cached.
            if (!_gameController.LastSelectedArena.DisableRoundPart)
            {
                _onPartChangedSfx.Play();
            }
        }

        public void StartFrom(GameTimeLineDetector state, float timeOffset)
        {
            Debug.LogFormat("Round started at {0} from {1}", timeOffset, DurationSec);
            _gameProcessController.StartGameRound();
            _powerUpsAnimator.Show();
            _gameUiAnimator.Show();
            // Unlike the other steps here, this one passes timeOffset on to the timer together
            // with the full duration.
            _gameTimer.Run(DurationSec, timeOffset);
            // Input was disabled during the pre-round step and opens only here.
            _charSetController.Enabled = true;
        }
    }
}
