/*
 * Drives the playoff result screen shown after a playoff game. It fills one
 * PlayoffResultPlayerView per player in rank order, marks extra points and picks a localized line
 * for the local player. It then plays a fixed show/hide timeline and hands control back through
 * IGameController.FinishPlayoffCycle. Zenject injection subscribes to the sync and user info
 * providers, whose handlers cache the latest game ids and the current user. The current user must
 * have arrived before Show is called, because the description text compares each result against
 * that user.
 */
using System.Collections;
using System.Linq;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Extensions;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.Scenes.MainGame;
using TMPro;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.Results
{
    public class PlayoffResultController : MonoBehaviour
    {
        [SerializeField]
        private ShowHideAnimationHelper _gameViewAnimationHelper = null;
        [SerializeField]
        private ShowHideAnimationHelper _gameResultDescriptionAnimationHelper = null;
        [SerializeField]
        private PlayoffResultPlayerView[] _playerViews = null;
        [SerializeField]
        private AudioSource _resultsSfx = null;
        [SerializeField]
        private TextMeshProUGUI _playerResultDescriptionText = null;

        /// <summary>
        /// Overwritten by every sync or restore event, so these hold only the most recent game and
        /// arena ids.
        /// </summary>
        private string _gameId = null;
        private string _arenaId = null; 

        /// <summary>
        /// Set by the user info provider's Received event and null until it fires;
        /// UpdateResultDescriptionText reads its PlayerId without a null check.
        /// </summary>
        private UserInfo _currentUserInfo = null;

        private BackButton.IBackButtonService _backButtonService;
        private IGameStateSyncProvider _syncProvider;
        private ISearchScreenDataProvider _searchScreenDataProvider;
        private IGameController _gameController;
        private IAsyncUserInfoProvider _asyncUserInfoProvider;

        /// <summary>
        /// Together these delays form the ShowView timeline. The description appears 1 s after the
        /// game view, both panels hide 2.5 s later, and FinishPlayoffCycle runs 1.5 s after that, 5
        /// s after Show in total.
        /// </summary>
        private const float HIDE_DELAY = 2.5f;
        private const float GAME_DESCRIPTION_SHOW_DELAY = 1f;
        private const float HIDE_ANIM_DELAY = 1.5f;

        
        /// <summary>
        /// Called by Zenject. The regular sync and the restore event share one handler, so a
        /// restored game also refreshes the cached ids; every subscription made here is removed in
        /// OnDestroy.
        /// </summary>
        [Inject]
        private void Init(BackButton.IBackButtonService backButtonService, IGameStateSyncProvider syncProvider, 
            ISearchScreenDataProvider searchScreenDataProvider,
            IGameController gameController, IAsyncUserInfoProvider asyncUserInfoProvider)
        {
            _searchScreenDataProvider = searchScreenDataProvider;
            _syncProvider = syncProvider;
            _backButtonService = backButtonService;
            _gameController = gameController;
            _asyncUserInfoProvider = asyncUserInfoProvider;

            _syncProvider.GameStateSync += GameStateReceivedHandler;
            _syncProvider.GameProcessRestoring += GameStateReceivedHandler;

            _asyncUserInfoProvider.Received += CurrentUserInfoReceivedHandler;
        }

        private void OnDestroy()
        {
            _syncProvider.GameStateSync -= GameStateReceivedHandler;
            _syncProvider.GameProcessRestoring -= GameStateReceivedHandler;

            _asyncUserInfoProvider.Received -= CurrentUserInfoReceivedHandler;
        }

        private void GameStateReceivedHandler(object sender, GameStateReceivedArgs args)
        {
            _gameId = args.State.GameId;
            _arenaId = args.State.ArenaId;
        }

        private void CurrentUserInfoReceivedHandler(object sender, UserInfoReceivedArgs e)
        {
            _currentUserInfo = e.UserInfo;
        }

        /// <summary>
        /// Matches each result to its view by player id, so ShowView must assign the views' data
        /// first; First throws when no view matches. Visible views occupy the leading slots, so the
        /// search reaches a match before the trailing views whose data was set to null. An
        /// ExtraPoint of 1 or more shows the badge, and anything lower hides it.
        /// </summary>
        private void CheckExtraPoint(GameResult result)
        {
            foreach (var playerState in result.PlayerResults)
            {
                var view = _playerViews.Where(p => p.PlayerGameResultData.PlayerInfo.PlayerId == playerState.PlayerInfo.PlayerId).First();
                if(playerState.ExtraPoint >= 1)
                    view.ShowExtraPoint();
                else
                    view.HideExtraPoint();
            }
        }

        /// <summary>
        /// Only the current user's entry changes the text, and if that user is not among the
        /// results the previous text stays. A first place in round 1 gets the semi-final line, in
        /// round 2 the final line, and in any other round an empty string. Every other rank gets
        /// the loser line.
        /// </summary>
        private void UpdateResultDescriptionText(PlayerGameResult[] playersResult, int playoffRound)
        {
            foreach (var playerResult in playersResult)
            {
                if(playerResult.PlayerInfo.PlayerId == _currentUserInfo.PlayerId)
                {
                    if(playerResult.Rank == GameResultRank.Place1)
                    {
                        switch (playoffRound)
                        {
                            case 1:
                                 _playerResultDescriptionText.text = I2.Loc.ScriptLocalization.arena_playoff_game_result_move_semi_final;
                                break;
                            case 2:
                                _playerResultDescriptionText.text = I2.Loc.ScriptLocalization.arena_playoff_game_result_move_final;
                                break;
                            default:
                                _playerResultDescriptionText.text = string.Empty;
                                break;
                        }
                    }
                    else
                    {
                        _playerResultDescriptionText.text = I2.Loc.ScriptLocalization.arena_playoff_game_result_loser;
                    }
                    break;
                }
            }
        }
        
        private IEnumerator ShowView(GameTimeLineDetector state)
        {
            // Ordering by the rank's sort id puts results in display order, so view 0 shows the
            // result with the lowest sort id.
            var orderedPlayersResult = state.GameResult.PlayerResults.OrderBy(p => p.Rank.GetSortId()).ToArray();
            for (var i = 0; i < _playerViews.Length; ++i)
            {
                var view = _playerViews[i];
                // Views beyond the number of results are deactivated and cleared; with 4 views and
                // 3 results, view 3 is hidden and its data set to null.
                var visible = i < orderedPlayersResult.Length;
                view.gameObject.SetActive(visible);
                if (visible)
                {
                    var playerState = orderedPlayersResult[i];
                    view.PlayerGameResultData = playerState;
                    view.SetRoundResults(state.SyncState.RoundResults);
                }
                else
                {
                    view.PlayerGameResultData = null;
                }
            }

            // Shown first: enabling the views' ExtraPointController clears the badge.
            _gameViewAnimationHelper.Show();

            CheckExtraPoint(state.GameResult);
            UpdateResultDescriptionText(state.GameResult.PlayerResults, state.SyncState.PlayoffRound);

            yield return new WaitForSeconds(GAME_DESCRIPTION_SHOW_DELAY);
            _gameResultDescriptionAnimationHelper.Show();

            yield return new WaitForSeconds(HIDE_DELAY);
            _gameViewAnimationHelper.Hide();
            _gameResultDescriptionAnimationHelper.Hide();
            yield return new WaitForSeconds(HIDE_ANIM_DELAY);
            // The playoff cycle is handed back only after the hide animation delay has passed.
            _gameController.FinishPlayoffCycle();
        }

        public void Show(GameTimeLineDetector state)
        {
            // The sound is optional, and the timeline still runs when no AudioSource is assigned.
            if (_resultsSfx != null)
            {
                _resultsSfx.Play();
            }
            StartCoroutine(ShowView(state));
            
        }        
    }
}
