/*
 * Colors the timer text by round part. Awake sets the start color. Each PartChanged event from the
 * game timer then sets the color for the new part, unless the last selected arena disables round
 * parts, in which case the start color is used.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Scenes.Domain;
using Assets.ScriptableObjects.Scripts;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame
{
    [RequireComponent(typeof(TextMeshProUGUI))]
    public class TimerColor: MonoBehaviour 
    {
        [SerializeField]
        private GameTimerColors _timerColors = null;
        
        private TextMeshProUGUI _text;
        private GameTimer _timer;
        private IGameController _gameController;
        
        [Inject]
        private void Init(GameTimer gameTimer, IGameController gameController)
        {
            _timer = gameTimer;
            _gameController = gameController;
            _timer.PartChanged += PartChanged;
        }
        
        private void Awake()
        {
            _text = GetComponent<TextMeshProUGUI>();
            _text.color = _timerColors.StartColor;
        }

        private void OnDestroy()
        {
            _timer.PartChanged -= PartChanged;
        }

        private void PartChanged(object sender, TimerPartChangedArgs timerPartChangedArgs)
        {
            if (!_gameController.LastSelectedArena.DisableRoundPart)
            {
                _text.color = _timerColors.GetColor(timerPartChangedArgs.NewPart);
            }
            else
            {
                // With round parts turned off, every part change resolves to the start color, so
                // the timer looks the same for the whole round.
                _text.color = _timerColors.GetColor(RoundPart.Start);
            }
        }
    }
}
