/*
 * Fills the in-game player views from each synchronized or restored game state that has a current
 * round. The local player, found by matching a round player's id to the auth token, goes into the
 * dedicated current-player view. Up to three other players go, in array order, into the opponent
 * slots after every slot is first hidden and cleared. Scores are read from the game state by
 * player id, and each opponent's latest submitted word is shown hidden, then opened a frame later
 * if the local player used ShowWords at or after it. The players-initialized event is raised at
 * the end.
 */
using System;
using System.Collections;
using System.Linq;
using Assets.Scripts.Network;
using Assets.Scripts.Domain;
using Assets.Scripts.Network.DataProviders;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame
{
    public class PlayersInitializer : MonoBehaviour
    {
        [SerializeField]
        GameObject[] _playerRoots;

        [SerializeField]
        GamePlayerView[] _playerViews;

        [SerializeField]
        GamePlayerView _currentPlayer;
        
        IAuthService _authService;
        IGameStateSyncProvider _syncProvider;
        IGameEventHandler _gameEventHandler;

        [Inject]
        void Init(IAuthService authService, IGameStateSyncProvider syncProvider, IGameEventHandler gameEventHandler)
        {
            _syncProvider = syncProvider;
            _authService = authService;
            _gameEventHandler = gameEventHandler;
                       
            // Live sync and restore share one handler, so a restored game rebuilds the views the
            // same way as a normal update.
            _syncProvider.GameStateSync += OnStateReceived;
            _syncProvider.GameProcessRestoring += OnStateReceived;
        }

        void OnDestroy()
        {
            _syncProvider.GameStateSync -= OnStateReceived;
            _syncProvider.GameProcessRestoring -= OnStateReceived;
        }

        void OnStateReceived(object sender, GameStateReceivedArgs e)
        {
            GameTimeLineDetector gameState = e.GameState;
            RoundDescription currentRound = gameState.CurrentRound;
            
            // With no current round nothing is touched and FirePlayersInitialized is not raised.
            if (currentRound == null)
                return;

            SetPlayers(currentRound.Players, gameState.CurrentWords,
                gameState.CurrentRound.UsedPowerUps, e.GameState);
        }

        void SetPlayers(RoundUserInfo[] players, SubmitedWord[] currentWords, PowerUpUsage[] usedPowerUps, GameTimeLineDetector gameState)
        {
            // If no player's id equals the token, current stays null, _currentPlayer keeps its old
            // data, and every player is treated as an opponent.
            RoundUserInfo current = players.FirstOrDefault(p => string.Equals(p.PlayerId, _authService.Token));

            // Set current player firstly
            if (current != null)
            {
                string currentPlayerId = current.PlayerId;
                _currentPlayer.PlayerId = currentPlayerId;
                _currentPlayer.Data = new UserInfo
                {
                    PlayerId =  current.PlayerId,
                    AvatarUrl = current.AvatarUrl,
                    NickName = current.Nickname
                };
                _currentPlayer.ScoreUpdater.PlayerId = currentPlayerId;
                SetScoreUpdaterValues(_currentPlayer.ScoreUpdater, gameState);
                SetIntellectUpdaterValues(_currentPlayer.IntellectUpdater);
                _currentPlayer.ChatBubbleController.playerId = currentPlayerId;
                
            }

            // Deactivate player roots and clear their IDs
            for (int i = 0; i < _playerViews.Length; i++)
            {
                _playerRoots[i].SetActive(false);
                GamePlayerView playerView = _playerViews[i];
                playerView.PlayerId = string.Empty;
                playerView.ScoreUpdater.PlayerId = string.Empty;
                playerView.WordController.PlayerId = string.Empty;
                playerView.WordController.Clear();
                playerView.ChatBubbleController.playerId = string.Empty;
            }

            int playerIndex = 0;
            
            // Excludes the local player by reference and caps at three; with five players
            // including the local one, the first three of the other four fill slots 0 to 2 and the
            // fourth is not shown.
            foreach (RoundUserInfo player in players.Where(p => p != current).Take(3).ToArray())
            {
                _playerRoots[playerIndex].SetActive(true);
                GamePlayerView playerView = _playerViews[playerIndex];
                playerView.PlayerId = player.PlayerId;
                playerView.Data = new UserInfo
                {
                    PlayerId =  player.PlayerId,
                    AvatarUrl = player.AvatarUrl,
                    NickName = player.Nickname
                };
                playerView.ScoreUpdater.PlayerId = player.PlayerId;
                // SetScoreUpdaterValues reads the updater's PlayerId, so it must be assigned on
                // the line above first.
                SetScoreUpdaterValues(playerView.ScoreUpdater, gameState);
                InitOpponentWord(playerView.WordController, currentWords, player.PlayerId, usedPowerUps);
                playerView.ChatBubbleController.playerId = player.PlayerId;
                
                playerIndex++;
            }
            
            _gameEventHandler.FirePlayersInitialized();
        }

        /// <summary>
        /// Does nothing for a null updater; otherwise seeds current score, total score and current
        /// round part, all looked up in the game state by the updater's PlayerId.
        /// </summary>
        void SetScoreUpdaterValues(UserScoreUpdater scoreUpdater, GameTimeLineDetector gameState)
        {
            if (scoreUpdater == null)
                return;
            scoreUpdater.InitValues(
                gameState.GetCurrentScore(scoreUpdater.PlayerId), 
                gameState.GetTotalScore(scoreUpdater.PlayerId),
                gameState.GetCurrentScoreRoundPart(scoreUpdater.PlayerId));
        }

        void SetIntellectUpdaterValues(UserIntellectUpdater intellectUpdater)
        {
            if (intellectUpdater == null)
                return;  
            intellectUpdater.InitValues();
        }

        void InitOpponentWord(OpponentWordController opponent, SubmitedWord[] words, string opponentId, PowerUpUsage[] usedPowerUps)
        {
            opponent.PlayerId = opponentId;
            // Takes this opponent's most recent word by TimeSec (ordinal id match); with no word
            // the hidden word is shown empty.
            SubmitedWord lastWord = words
                .Where(w => string.CompareOrdinal(w.PlayerId, opponentId) == 0)
                .OrderByDescending(w => w.TimeSec)
                .FirstOrDefault();
            bool hasWord = lastWord != null;
            string opponentWord = hasWord ? lastWord.Word : string.Empty;
            opponent.ShowHiddenWord(opponentWord);

            if (hasWord)
            {
                PowerUpUsage powerUpUsage = usedPowerUps
                    .Where(p => p.PowerUp == PowerUp.ShowWords
                                && string.Equals(p.PlayerId, _authService.Token))
                    .OrderByDescending(w => w.TimeSec)
                    .FirstOrDefault();
                
                // Opens only if the local player's latest ShowWords came at or after the word:
                // word at 12 s and ShowWords at 15 s opens it, ShowWords at 10 s leaves it hidden.
                if (powerUpUsage != null && powerUpUsage.TimeSec >= lastWord.TimeSec)
                    StartCoroutine(Open(opponent));
            }
        }

        /// <summary>
        /// Defers Open by one frame, so it runs after everything done in the current frame,
        /// including ShowHiddenWord.
        /// </summary>
        private IEnumerator Open(OpponentWordController wordController)
        {
            yield return null;
            wordController.Open();
        }
    }
}
