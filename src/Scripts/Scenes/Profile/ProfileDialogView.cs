/*
 * Profile dialog that fills an avatar, a block of statistics text and a fixed row of achievement
 * slots, then relays achievement clicks outward through onAchievementClick. Show fills the slots
 * in order from the achievement sequence and hides any slots left over.
 */
using System.Collections.Generic;
using Assets.Scripts.Domain;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Assets.Scripts.Scenes.Lobby;

namespace Assets.Scripts.Scenes.Profile
{
    public class ProfileDialogView: MessageBoxBase
    {
        [SerializeField] private ProfileTextDataView _textDataView;
        [SerializeField] private AchievementView[] _achievementViews;
        [SerializeField] private TooltipView _tooltipView;
        [SerializeField] private PlayerAvatarView _avatar;

        /// <summary>
        /// A public UnityEvent carrying the achievement id; ProfileController adds its listener
        /// here.
        /// </summary>
        public AchievementClickedEvent onAchievementClick = new AchievementClickedEvent();

        /// <summary>
        /// Tracks which slots already carry a click listener, because the same slots are reused
        /// across Show calls.
        /// </summary>
        private readonly HashSet<AchievementView> _subscribedViews = new HashSet<AchievementView>();

        public void Show(UserInfo userInfo, UserStatistic userStatistic, IEnumerable<UserAchievement> achievements)
        {
            Show();
            _avatar.Data = userInfo;
            _textDataView.Data = userStatistic;
            var i = 0;
            foreach (var userAchievement in achievements)
            {
                // Achievements beyond the slot count are dropped, e.g. with 7 achievements and 5
                // slots only the first 5 appear.
                if (i >= _achievementViews.Length) break;
                var view = _achievementViews[i];
                view.IsEnabled = true;
                view.SetData(userAchievement);
                view.TooltipView = _tooltipView;
                // Each slot gets its listener only once, on the first Show that uses it.
                if (_subscribedViews.Add(view))
                    view.onClick.AddListener(id => OnAchievementClicked(id, view));
                i++;
            }

            // Continues from where the loop stopped and hides slots left from a longer earlier
            // list, e.g. 2 achievements hide slots 2 to 4.
            for (; i < _achievementViews.Length; i++)
            {
                _achievementViews[i].IsEnabled = false;
            }

        }

        private void OnAchievementClicked(string achievementId, AchievementView view)
        {
            // The badge is hidden locally before outside listeners run.
            view.ShowBadge = false;
            onAchievementClick.Invoke(achievementId);
        }
    }
}
