/*
 * Fills a lobby dialog with a player's nickname and achievements and forwards clicks on them.
 * Zenject calls Init to supply the sharing service and hook the share button, and OnDestroy
 * unhooks it. Each call to Show first disables every slot and drops its click listeners. It then
 * enables only the slots named by the given achievements, so a second Show keeps no stale slots or
 * doubled handlers. A click on a slot hides that slot's badge and is re-raised through
 * onAchievementClick with the achievement id.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Domain;
using Assets.Scripts.Services;
using Assets.Scripts.UI;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Scenes.Lobby
{
    public class AchievementsDialogView : MessageBoxBase
    {
        [UsedImplicitly] [SerializeField] private TextMeshProUGUI _playerText = null;
        [UsedImplicitly] [SerializeField] private TournamentBadgeView[] _tournamentBadgeViews = null;
        [UsedImplicitly] [SerializeField] private AchievementView[] _gradedAchievementViews = null;
        [UsedImplicitly] [SerializeField] private AchievementView[] _regularAchievementViews = null;
        [UsedImplicitly] [SerializeField] private Button _shareButton = null;
        [UsedImplicitly] [SerializeField] private TooltipView _tooltipView = null;

        /// <summary>
        /// Public event that outside code subscribes to; it carries the id of the clicked
        /// achievement, never the view.
        /// </summary>
        public AchievementClickedEvent onAchievementClick = new AchievementClickedEvent();

        private INativeSharingService _nativeSharingService;

        [Inject]
        private void Init(INativeSharingService nativeSharingService)
        {
            _nativeSharingService = nativeSharingService;

            _shareButton.onClick.AddListener(ShareAchievements);

            if (_tooltipView != null)
            {
                _tooltipView.Hide();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _shareButton.onClick.RemoveListener(ShareAchievements);
        }

        private void ShareAchievements()
        {
            _nativeSharingService.ShareScreenshot("","");
        }

        public void Show(UserInfo userInfo, IEnumerable<UserAchievement> achievements)
        {
            base.Show();

            _playerText.text = userInfo.NickName;

            foreach (var graded in _gradedAchievementViews)
            {
                graded.IsEnabled = false;
                graded.onClick.RemoveAllListeners();
            }
            
            foreach (var regular in _regularAchievementViews)
            {
                regular.IsEnabled = false;
                regular.onClick.RemoveAllListeners();
            }
            
            // Incremental achievements go to graded slots by Order, which counts from 1: Order 1
            // fills _gradedAchievementViews[0], and an Order of 0 or above the array length
            // throws. The ProgressType match is exact and case-sensitive, and achievements of any
            // other type are not shown.
            foreach (var achievement in achievements.Where(a => a.ProgressType == "incremental"))
            {
                var view = _gradedAchievementViews[achievement.Order - 1];

                view.IsEnabled = true;
                view.ShowProgress = !achievement.Completed;

                view.SetData(achievement);
                view.TooltipView = _tooltipView;

                // Listeners from an earlier call to Show were removed above, so each view has
                // one listener and one click is handled once.
                view.onClick.AddListener(id =>
                {
                    // view is the foreach variable, which C# creates fresh on each pass, so each
                    // lambda reports the slot it was added to.
                    OnAchievementClicked(id, view);
                });
                
                view.StartProgressAnimation();
            }

            // Standard achievements fill the regular slots the same way but never show progress or
            // animate. achievements is enumerated once per loop, so a lazy sequence is evaluated
            // twice.
            foreach (var achievement in achievements.Where(a => a.ProgressType == "standard"))
            {
                var view = _regularAchievementViews[achievement.Order - 1];

                view.IsEnabled = true;
                view.ShowProgress = false;

                view.SetData(achievement);
                view.TooltipView = _tooltipView;

                view.onClick.AddListener(id =>
                {
                    OnAchievementClicked(id, view);
                });
            }
        }
        
        private void OnAchievementClicked(string achievementId, AchievementView view)
        {
            view.ShowBadge = false;
            onAchievementClick.Invoke(achievementId);
        }
    }
}
