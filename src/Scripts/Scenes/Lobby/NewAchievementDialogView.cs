/*
 * Dialog that shows a newly earned achievement without its progress bar and offers a share button
 * that sends a screenshot through the native sharing service. The share listener is attached on
 * injection and detached on destruction.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Services;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Scenes.Lobby
{
    public class NewAchievementDialogView : MessageBoxBase
    {
        [SerializeField] private AchievementView _achievementView;
        [SerializeField] private Button _shareButton;

        private INativeSharingService _nativeSharingService;

        [Inject]
        private void Init(INativeSharingService nativeSharingService)
        {
            _nativeSharingService = nativeSharingService;

            _shareButton.onClick.AddListener(ShareAchievements);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Detaching here pairs with the AddListener in Init so the button does not keep
            // calling into a destroyed dialog.
            _shareButton.onClick.RemoveListener(ShareAchievements);
        }

        private void ShareAchievements()
        {
            _nativeSharingService.ShareScreenshot("", "");
        }

        public void Show(UserAchievement achievement)
        {
            // The base dialog is shown first, then the achievement view is enabled and filled.
            Show();

            _achievementView.IsEnabled = true;
            _achievementView.ShowProgress = false;
            _achievementView.SetData(achievement);
        }
    }
}
