/*
 * Displays one player's total score and the score of their current word. It listens to
 * PlayerScoreChanged and drops events whose submitted word belongs to another player id. For
 * matching events it stores Total and Current and redraws both texts. InitValues sends start
 * values through the same handler by wrapping them in a submitted word with no text.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Domain;
using Assets.ScriptableObjects.Scripts;
using TMPro;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame
{
    public sealed class UserScoreUpdater : MonoBehaviour
    {
        [SerializeField] 
        private TextMeshProUGUI _total;
        
        [SerializeField] 
        private TextMeshProUGUI _current;

        [SerializeField] 
        private GameTimerColors _timerColors;

        public int Current { get; private set; }
        
        public int Total { get; private set; }
        
        public string PlayerId;
        
        private IGameEventHandler _gameEventHandler;
        private IGameController _gameController;
        
        [Inject]
        private void Init(IGameEventHandler gameEventHandler, IGameController gameController)
        {
            _gameEventHandler = gameEventHandler;
            _gameController = gameController;
            _gameEventHandler.PlayerScoreChanged += PlayerScoreChanged;
            // The current-score text starts hidden and appears only once a non-zero current score
            // arrives.
            _current.enabled = false;
        }
        
        private void OnDestroy()
        {
            _gameEventHandler.PlayerScoreChanged -= PlayerScoreChanged;
        }
        
        private void PlayerScoreChanged(object sender, PlayerScoreChangedArgs args)
        {
            // The comparison is ordinal, so ids must match exactly, including case. Two null ids
            // also compare as equal.
            if (string.CompareOrdinal(PlayerId, args.SubmitedWord.PlayerId) != 0) return;
            Total = args.SubmitedWord.TotalScore;
            Current = args.SubmitedWord.CurrentScore;
            UpdateView(args.SubmitedWord.TotalScore, args.SubmitedWord.CurrentScore, args.SubmitedWord.RoundPart);
        }
        
        private void UpdateView(int total, int current, RoundPart part)
        {
            _total.text = $"{total:D}";
            // A current score of 0 hides the text, while 12 shows "12". The total is always shown.
            _current.enabled = current != 0;
            _current.text = $"{current:D}";

            // When round parts are off, the color stays at the start color whatever part the score
            // was earned in.
            if (!_gameController.LastSelectedArena.DisableRoundPart) 
            { 
                _current.color = _timerColors.GetColor(part);
            }
            else
            {
                _current.color = _timerColors.GetColor(RoundPart.Start);
            }
        }

        public void InitValues(int current, int total, RoundPart? roundPart)
        {
            // PlayerId is copied from this component so the handler's player filter passes. A null
            // roundPart falls back to RoundPart.Start.
            var args = new PlayerScoreChangedArgs(new SubmitedWord {
                PlayerId = PlayerId,
                CurrentScore = current,
                TotalScore = total,
                RoundPart = roundPart ?? RoundPart.Start,
                Word = null
            });
            PlayerScoreChanged(this, args);
        }
    }
}
