/*
 * Shows a crown on the players with the highest score. When players are initialized, it crowns
 * everyone tied at the maximum, or no one when the maximum is zero or less. Each score change that
 * reaches or passes the stored maximum raises it, recomputes the crowns, and makes sure the
 * scoring player is crowned.
 */
using System;
using System.Linq;
using Assets.Scripts.Network.DataProviders;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame
{
    public class CrownController : MonoBehaviour 
    {
        [SerializeField] private GamePlayerView[] Players;
        private IGameEventHandler _eventHandler;
        private int _maxScore;

        [Inject]
        private void Init(IGameEventHandler eventHandler)
        {
            _eventHandler = eventHandler;
            _eventHandler.PlayersInitialized += OnPlayersInitialized;
            _eventHandler.PlayerScoreChanged += PlayerScoreChanged;
        }

        private void OnDestroy()
        {
            if (_eventHandler != null)
            {
                _eventHandler.PlayerScoreChanged -= PlayerScoreChanged;
                _eventHandler.PlayersInitialized -= OnPlayersInitialized;
                _eventHandler = null;
            }
        }

        private void OnPlayersInitialized(object sender, EventArgs e)
        {
            // Max throws if Players is empty.
            _maxScore = Players.Max(p => p.ScoreUpdater.Total);
            
            if (_maxScore > 0)
            {
                foreach (GamePlayerView playerView in Players)
                {
                    playerView.Crown = playerView.ScoreUpdater.Total == _maxScore;
                }
            }
            else
            {
                foreach (GamePlayerView playerView in Players)
                {
                    playerView.Crown = false;
                }
            }
        }

        private void PlayerScoreChanged(object sender, PlayerScoreChangedArgs args)
        {
            // Scores below the stored maximum change nothing, and the stored maximum never goes
            // down.
            if (_maxScore <= args.SubmitedWord.TotalScore)
            {
                _maxScore = args.SubmitedWord.TotalScore;
                
                foreach (GamePlayerView playerView in Players)
                {
                    playerView.Crown = playerView.ScoreUpdater.Total == _maxScore;
                }
                
                var scoredPlayer = Players.FirstOrDefault(p => string.Equals(p.PlayerId, args.SubmitedWord.PlayerId));
                if (scoredPlayer != null)
                {
                    // Set directly by player id, so the scorer is crowned even when their
                    // ScoreUpdater.Total doesn't yet equal the new maximum.
                    scoredPlayer.Crown = true;
                }
            }
        }
    }
}
