/*
 * Runs the between-rounds result screen. Show writes the round header and word, fills one
 * PlayerRoundStatView per player in rank order, shows the panels and starts a countdown whose
 * Stopped event hides everything. After the final round of a non-playoff game it also requests
 * updated achievements and plays up to three of them as toasts. Extra point badges can appear only
 * in playoff mode.
 */
using Assets.Scripts.Achievements;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Extensions;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.Scenes.Lobby;
using Assets.Scripts.UI.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Scenes.Results
{
    public class RoundResultController : MonoBehaviour
    {
        [SerializeField] private ShowHideAnimationHelper _roundViewAnimationHelper = null;
        [SerializeField] private ShowHideAnimationHelper _bottomPanelAnimation = null;
        [SerializeField] private ShowHideAnimationHelper _chatPanelHideAnimation = null;
        [SerializeField] private ShowHideAnimationHelper _achievementToastAnimation = null;
        [SerializeField] private PlayerRoundStatView[] _playerRoundStatView = null;
        [SerializeField] private TMPro.TextMeshProUGUI _roundNumText = null;
        [SerializeField] private RectTransform _wordPanel = null;
        [SerializeField] private TMPro.TextMeshProUGUI _wordText = null;
        [SerializeField] private SimpleTimerController _timerController = null;
        [SerializeField] private AchievementView _achievementView = null;

        private IUserAchievementsService _userAchievementsService = null;
        /// <summary>
        /// Kept so that Hide can stop a toast sequence that is still running.
        /// </summary>
        private IEnumerator _achievementsCoroutine;

        private IGameController _gameController;

        private const float ACHIEVEMENT_TOAST_DISPLAY_TIME = 1.5f;
        private const float ACHIEVEMENT_TOAST_TRANSITION_TIME = 0.25f;

        private const int MAX_SHOW_ACHIEVEMENTS = 3;

        /// <summary>
        /// Subtracted from the result screen timeout so the hide animation has time to play before
        /// that time is up.
        /// </summary>
        private const float HIDE_ANIM_DELAY = 1.5f;
        
        [Inject]
        private void Init(IUserAchievementsService userAchievementsService, IGameController gameController)
        {
            _userAchievementsService = userAchievementsService;
            _gameController = gameController;
            // The timer's Stopped event is what triggers Hide; the subscription is removed in
            // OnDestroy.
            _timerController.Stopped += OnTimerStopped;
        }

        private void OnDestroy()
        {
            _timerController.Stopped -= OnTimerStopped;
        }
        
        private void OnTimerStopped(object sender, EventArgs e)
        {
            Hide();
        }

        private void OnUpdatedAchievementsReceived(object sender, UserAchievementsReceivedEventArgs e)
        {
            // Unsubscribes first, so each subscription made in Show starts at most one toast
            // sequence.
            _userAchievementsService.UpdatedAchievementsReceived -= OnUpdatedAchievementsReceived;
            // Takes the first three achievements, then shuffles only those by giving each a random
            // key from 0 to 99.
            _achievementsCoroutine = ShowAchievements(e.Achievements.Take(MAX_SHOW_ACHIEVEMENTS).OrderBy(a => UnityEngine.Random.Range(0, 100)));
            StartCoroutine(_achievementsCoroutine);
        }

        /// <summary>
        /// Each toast stays up for 1.5 + 0.25 s and then gets 0.25 s to hide, which is 2 s per
        /// achievement, so three take 6 s unless Hide stops them.
        /// </summary>
        private IEnumerator ShowAchievements(IEnumerable<UserAchievement> achievements)
        {
            foreach (var a in achievements)
            {
                _achievementView.SetData(a);
                _achievementView.StartProgressAnimation();

                _achievementToastAnimation.Show();
                
                yield return new WaitForSeconds(ACHIEVEMENT_TOAST_DISPLAY_TIME + ACHIEVEMENT_TOAST_TRANSITION_TIME);
                
                _achievementToastAnimation.Hide();

                yield return new WaitForSeconds(ACHIEVEMENT_TOAST_TRANSITION_TIME);
            }
        }

        private List<PlayerRoundStat> SortPlayersForView(IList<PlayerRoundStat> playerStates) =>
            playerStates.OrderBy(p => p.ResultRank.GetSortId()).ToList();

        private void Hide()
        {
            _roundViewAnimationHelper.Hide();
            _bottomPanelAnimation.Hide();
            _chatPanelHideAnimation.Hide();
            if(_achievementsCoroutine != null)
                StopCoroutine(_achievementsCoroutine);
            _achievementToastAnimation.Hide();
        }

        /// <summary>
        /// In playoff mode, views are matched by their CumulativeModeData player id, so each player
        /// needs a view carrying that data; First throws when none matches. Only an ExtraPoint of
        /// exactly 1 shows the badge. In every other mode all badges are hidden.
        /// </summary>
        private void CheckExtraPoint(RoundResult result)
        {
            if (_gameController.LastSelectedArena.IsPlayoffGameMode)
            {
                foreach (var playerState in result.PlayerStates)
                {
                    var view = _playerRoundStatView.Where(p => p.CumulativeModeData.Player.PlayerId == playerState.Player.PlayerId).First();
                    if (playerState.ExtraPoint == 1)
                        view.ShowExtraPoint();
                    else
                        view.HideExtraPoint();
                }
            }
            else
            {
                foreach (var view in _playerRoundStatView)
                {
                    view.HideExtraPoint();
                }
            }
        }

        public void Show(RoundResult result, float elapsedTimeSec)
        {
            _roundNumText.text = string.Format(I2.Loc.ScriptLocalization.roundresults_title, result.RoundNum, result.TotalRounds);
            _wordText.text = result.Word.ToUpper();
            // Rebuilds the layout now so the word panel fits the new text in this frame rather
            // than at the next layout pass.
            LayoutRebuilder.ForceRebuildLayoutImmediate(_wordPanel);

            // Sorted by rank sort id so view 0 shows the first of that order; views beyond the
            // player count are deactivated.
            var playerStates = SortPlayersForView(result.PlayerStates);

            for(var i = 0; i < _playerRoundStatView.Length; ++i)
            {
                if (i < playerStates.Count)
                {
                    _playerRoundStatView[i].gameObject.SetActive(true);
                    // Cumulative score mode fills each view through CumulativeModeData, and other
                    // modes through Data.
                    if (_gameController.LastSelectedArena.IsCululativeScoreMode)
                    {
                        _playerRoundStatView[i].CumulativeModeData = playerStates[i];
                    }
                    else
                    {
                        _playerRoundStatView[i].Data = playerStates[i];
                    }
                }
                else
                {
                    _playerRoundStatView[i].gameObject.SetActive(false);
                }
            }

            _roundViewAnimationHelper.Show();
            // After the helper's Show: enabling the views' ExtraPointController clears the badge.
            CheckExtraPoint(result);
            _bottomPanelAnimation.Show();

            // Example: a result timeout of 10 s starts an 8.5 s timer, and elapsedTimeSec is
            // passed on unchanged.
            _timerController.StartTimer(result.ResultScreenTimeout - HIDE_ANIM_DELAY, elapsedTimeSec);

            // The handler is attached before the request, so a response raised during
            // GetUpdatedAchievements is still handled.
            if (result.RoundNum == result.TotalRounds && !_gameController.LastSelectedArena.IsPlayoffGameMode)
            {
                _userAchievementsService.UpdatedAchievementsReceived += OnUpdatedAchievementsReceived;
                _userAchievementsService.GetUpdatedAchievements();
            }
        }
    }
}
