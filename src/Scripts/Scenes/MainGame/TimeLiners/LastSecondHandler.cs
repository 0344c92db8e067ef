/*
 * Reacts to the end of the round timer. It plays a warning sound when the timer raises Ending.
 * When the timer raises Finished, it plays the finish sound, turns off letter input and hides the
 * game UI and power-up panels. Both handlers are attached at injection and removed in OnDestroy.
 */
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame.TimeLiners
{
    public class LastSecondHandler: MonoBehaviour
    {
        [SerializeField] 
        private ShowHideAnimationHelper _gameUiAnimator = null;
        
        [SerializeField] 
        private ShowHideAnimationHelper _powerUpsAnimator = null;

        [SerializeField]
        private AudioSource _roundEndingSfx = null;
        
        [SerializeField]
        private AudioSource _roundFinishedSfx = null;
        
        private GameTimer _gameTimer;
        private CharSetController _charSetController;

        [Inject]
        private void Init(GameTimer gameTimer, CharSetController charSetController)
        {
            _gameTimer = gameTimer;
            _charSetController = charSetController;
            _gameTimer.Finished += OnFinished;
            _gameTimer.Ending += OnEnding;
        }

        private void OnDestroy()
        {
            // Unsubscribing keeps the timer from calling into this component after it is
            // destroyed.
            _gameTimer.Finished -= OnFinished;
            _gameTimer.Ending -= OnEnding;
        }
        
        private void OnEnding(object sender, System.EventArgs e)
        {
            _roundEndingSfx.Play();
        }
        
        private void OnFinished(object sender, System.EventArgs e)
        {
            _roundFinishedSfx.Play();
            _charSetController.Enabled = false;
            // Each panel is hidden only if it is showing, so a panel that is already hidden is not
            // hidden again.
            if (_gameUiAnimator.IsShown)
            {
                _gameUiAnimator.Hide();
            }
            
            if (_powerUpsAnimator.IsShown)
            {
                _powerUpsAnimator.Hide();
            }
        }
    }
}
