/*
 * Mirrors the game timer's round part on a circle view and updates it on each PartChanged event.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.UI.Utils;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame
{
    public class TimerRoundCircle : MonoBehaviour
    {
        [SerializeField]
        private RoundPartCircleView CircleView = null;
        
        private GameTimer _timer;
    
        [Inject]
        private void Init(GameTimer gameTimer)
        {
            _timer = gameTimer;
            _timer.PartChanged += PartChanged;
        }

        private void OnDestroy()
        {
            _timer.PartChanged -= PartChanged;
        }
    
        private void PartChanged(object sender, TimerPartChangedArgs timerPartChangedArgs)
        {
            // Part changes reported while the timer is not running are ignored, so the circle
            // keeps the part it last showed.
            if (_timer.IsRunning)
            {
                CircleView.RoundPart = timerPartChangedArgs.NewPart;
            }
        }
    }
}
