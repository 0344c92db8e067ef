/*
 * Drives the playoff header and the extra-point markers on player views. When a game state arrives
 * and the last selected arena is in playoff mode, it shows the panel, sets the tour label from the
 * playoff round and the prize total, and marks the one player holding the round's extra point.
 * Score-change events move the marker the same way using the submitted word's extra-point holder.
 * For the local player, known only after the async user-info provider reports, the marker starts
 * from the last entered word's transform; outside playoff mode the panel and markers are hidden.
 */
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Domain;
using I2.Loc;
using TMPro;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame
{
    public class PlayoffGameController : MonoBehaviour
    {
        [SerializeField]
        WordController _wordController;
        
        [SerializeField]
        GameObject _panelGO;

        [SerializeField]
        TextMeshProUGUI _tourNumberText;
        
        [SerializeField]
        TextMeshProUGUI _prizeAmountText;
        
        [SerializeField]
        GamePlayerView[] _players;

        /// <summary>
        /// Stays null until the async provider raises Received; the extra-point branches compare
        /// against its PlayerId.
        /// </summary>
        private Assets.Scripts.Domain.UserInfo _currentUserInfo;
        IGameController _gameController;
        IGameStateSyncProvider _syncProvider;
        IGameEventHandler _gameEventHandler;
        IAsyncUserInfoProvider _asyncUserInfoProvider;

        [Inject]
        void Init(IGameController gameController, IGameStateSyncProvider syncProvider, IGameEventHandler gameEventHandler,
            IAsyncUserInfoProvider asyncUserInfoProvider)
        {
            _gameController = gameController;
            _syncProvider = syncProvider;
            _gameEventHandler = gameEventHandler;
            _asyncUserInfoProvider = asyncUserInfoProvider;
            
            _syncProvider.GameStateSync += OnStateReceived;
            _syncProvider.GameProcessRestoring += OnStateReceived;
            _gameEventHandler.PlayerScoreChanged += OnPlayerScoreChanged;
            _asyncUserInfoProvider.Received += CurrentUserInfoReceivedHandler;
        }

        void OnDestroy()
        {
            _syncProvider.GameStateSync -= OnStateReceived;
            _syncProvider.GameProcessRestoring -= OnStateReceived;
            _gameEventHandler.PlayerScoreChanged -= OnPlayerScoreChanged;
            _asyncUserInfoProvider.Received -= CurrentUserInfoReceivedHandler;
        }

        void CurrentUserInfoReceivedHandler(object sender, UserInfoReceivedArgs e)
        {
            _currentUserInfo = e.UserInfo;
        }
        
        void OnStateReceived(object sender, GameStateReceivedArgs e)
        {
            if (_gameController.LastSelectedArena != null && _gameController.LastSelectedArena.IsPlayoffGameMode)
            {
                _panelGO.SetActive(true);
                
                // Round 1 is the quarter final, 2 the semi final, 3 the final; any other value
                // leaves the label as it was.
                switch (e.State.PlayoffRound)
                {
                    case 1:
                        _tourNumberText.text = string.Format(ScriptLocalization.arena_playoff_tour_quarter_final);
                        break;
                    case 2:
                        _tourNumberText.text = string.Format(ScriptLocalization.arena_playoff_tour_semi_final);
                        break;
                    case 3:
                        _tourNumberText.text = string.Format(ScriptLocalization.arena_playoff_tour_final);
                        break;
                }

                _prizeAmountText.text = e.State.PlayoffPrizeTotalHard.ToString();

                foreach (GamePlayerView playerView in _players)
                {
                    // With no game state or round, markers keep whatever they showed before.
                    if (e.GameState != null && e.GameState.CurrentRound != null)
                    {
                        if (playerView.PlayerId == e.GameState.CurrentRound.ExtraPointPlayerId)
                        {
                            // For the current player, the extra point flies from the last entered
                            // word's transform, if one was entered since the scene loaded (not after a
                            // restore). This needs the user info to have arrived first,
                            // since _currentUserInfo is only set by the async provider.
                            if (playerView.PlayerId == _currentUserInfo.PlayerId && _wordController.LastEnterWordTransform != null)
                            {
                                playerView.ShowExtraPoint(_wordController.LastEnterWordTransform);
                            }
                            else
                            {
                                playerView.ShowExtraPoint();
                            }
                        }
                        else
                        {
                            playerView.HideExtraPoint();
                        }
                    }
                }
            }
            else
            {
                // Outside playoff mode, or with no arena selected yet, the panel and every marker
                // are hidden.
                _panelGO.SetActive(false);
                foreach (GamePlayerView playerView in _players)
                {
                    playerView.HideExtraPoint();
                }
            }
        }

        /// <summary>
        /// Applies on each submitted word: only the view matching its ExtraPointPlayerId shows the
        /// marker, all others are hidden; the local player's marker starts at the last entered
        /// word.
        /// </summary>
        private void OnPlayerScoreChanged(object sender, PlayerScoreChangedArgs e)
        {
            if (_gameController.LastSelectedArena.IsPlayoffGameMode)
            {
                foreach (GamePlayerView playerView in _players)
                {
                    if (playerView.PlayerId == e.SubmitedWord.ExtraPointPlayerId)
                    {
                        if (playerView.PlayerId == _currentUserInfo.PlayerId)
                        {
                            playerView.ShowExtraPoint(_wordController.LastEnterWordTransform);
                        }
                        else
                        {
                            playerView.ShowExtraPoint();
                        }
                    }
                    else
                    {
                        playerView.HideExtraPoint();
                    }
                }
            }
        }
    }
}
