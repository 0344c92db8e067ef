/*
 * Holds the UI pieces for one player's seat in a match and fills them from a UserInfo: nickname,
 * avatar, crown and extra-point marker. A local flag makes a repeated request to show the extra
 * point do nothing until the marker is hidden again.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Network;
using Assets.Scripts.UI.Chat;
using Assets.Scripts.UI.Utils;
using I2.Loc;
using TMPro;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame
{
    public class GamePlayerView : MonoBehaviour
    {
        public string PlayerId;
        public ImageLoader AvatarImageLoader;
        public TextMeshProUGUI Nickname;
        public UserScoreUpdater ScoreUpdater;
        public UserIntellectUpdater IntellectUpdater;
        public ChatBubbleController ChatBubbleController;
        public OpponentWordController WordController;
        public ShowHideAnimationHelper CrownHelper;
        public ExtraPointController ExtraPointController;

        public int maxNicknameLength = 20;

        private IAuthService _authService;

        private bool _crown;
        private UserInfo _data;
        /// <summary>
        /// Set by the first show call and cleared only by HideExtraPoint, so a second show, with or
        /// without a start transform, does nothing.
        /// </summary>
        private bool _extraPoint;
        
        #region DI
        
        [Inject]
        private void Init(IAuthService authService)
        {
            _authService = authService;
        }
        
        #endregion
        
        public bool Crown
        {
            get => _crown;
            set
            {
                _crown = value;
                // Pushes the flag to the crown animation on every assignment, even when the value
                // is unchanged.
                CrownHelper.IsShown = value;
            }
        }

        public UserInfo Data
        {
            get => _data;
            set
            {
                _data = value;
                // The localized self label is used only when the session is a guest, this entry is
                // a guest and its PlayerId equals the session token. Anyone else gets the nickname
                // cut by PlayerNameFormatter to maxNicknameLength.
                Nickname.text = _authService.IsGuest && _data.PlayerId == _authService.Token && _data.IsGuest
                    ? ScriptLocalization.player_self
                    : PlayerNameFormatter.Format(_data.NickName, maxNicknameLength);
                AvatarImageLoader.LoadImage(_data.PlayerId, _data.AvatarUrl);
            }
        }

        public void ShowExtraPoint(Transform startTransform)
        {
            if(_extraPoint) return;
            _extraPoint = true;
            ExtraPointController.ShowExtraPoint(startTransform);
        }

        public void ShowExtraPoint()
        {
            if(_extraPoint) return;
            _extraPoint = true;
            ExtraPointController.ShowExtraPoint();
        }

        public void HideExtraPoint()
        {
            _extraPoint = false;
            ExtraPointController.HideExtraPoint();
        }
    }
}
