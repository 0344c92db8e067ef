/*
 * Drives one player slot on the playoff search screen. An Animator shows one of four modes, and
 * the nickname and avatar are filled from either a GamePlayerInfo or a RoundUserInfo. Both data
 * setters load the avatar by player id and URL, then choose between the localized self label and a
 * formatted nickname using the injected auth service, so Init must have run before any data is
 * assigned. Other code can mark the slot as winner, dim it through the canvas group alpha and play
 * a delayed arrival sound.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Network;
using Assets.Scripts.UI.Utils;
using I2.Loc;
using System.Collections;
using TMPro;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.SearchOpponents
{
    public class PlayoffSearchPlayerView : MonoBehaviour
    {
        /// <summary>
        /// Each value maps to one Animator trigger in SwitchViewMode, so the Animator controller
        /// must define ShowEmpty, ShowSearch, ShowShort and ShowFull.
        /// </summary>
        public enum Mode
        {
            Empty,
            Search,
            Short,
            Full
        }

        [SerializeField]
        private Animator _animator;

        [SerializeField]
        private TextMeshProUGUI _nickname;

        [SerializeField]
        private ImageLoader _avatarLoader;

        [SerializeField]
        private AudioSource _fullViewInSfx;

        [SerializeField]
        private CanvasGroup _canvasGroup;

        [SerializeField]
        private BubbleAnimView _bubbleAnimView;

        [SerializeField]
        private GameObject _winnerPanelGO;

        private Mode _mode;

        private GamePlayerInfo _gamePlayerInfoData;

        private RoundUserInfo _roundUserInfoData;

        private IAuthService _authService;

        /// <summary>
        /// Length limit passed to PlayerNameFormatter for every nickname that is not replaced by
        /// the self label.
        /// </summary>
        private const int MAX_NICKNAME_LENGTH = 15;

        /// <summary>
        /// Seconds PlayFindUserSound waits before the arrival sound starts.
        /// </summary>
        private const float PLAY_SOUND_DELAY = .4f;

        /// <summary>
        /// Set-only, with no backing field, so the winner panel's active state is the only record
        /// of this value.
        /// </summary>
        public bool IsWinner
        {
            set
            {
                _winnerPanelGO.SetActive(value);
            }
        }

        public BubbleAnimView BubbleAnim
        {
            get { return _bubbleAnimView; }
        }

        public Mode CurrentMode
        {
            get { return _mode; }
            // Every assignment fires a trigger even when the value is unchanged, so setting Full
            // twice sends ShowFull twice.
            set
            {
                _mode = value;
                SwitchViewMode();
            }
        }

        public GamePlayerInfo GamePlayerInfoData
        {
            get { return _gamePlayerInfoData; }
            set
            {
                _gamePlayerInfoData = value;
                _avatarLoader.LoadImage(_gamePlayerInfoData.PlayerId, _gamePlayerInfoData.AvatarUrl);
                // The self label appears only when all three checks hold: the local user is a
                // guest, this player's id equals the auth token, and this player is marked as a
                // guest. A registered player whose id equals the token still gets the formatted
                // nickname.
                _nickname.text = _authService.IsGuest && _gamePlayerInfoData.PlayerId == _authService.Token && _gamePlayerInfoData.IsGuest
                                    ? ScriptLocalization.player_self
                                    : PlayerNameFormatter.Format(_gamePlayerInfoData.Nickname, MAX_NICKNAME_LENGTH);
            }
        }

        public RoundUserInfo RoundUserInfoData
        {
            get { return _roundUserInfoData; }
            set
            {
                _roundUserInfoData = value;
                _avatarLoader.LoadImage(_roundUserInfoData.PlayerId, _roundUserInfoData.AvatarUrl);
                _nickname.text = _authService.IsGuest && _roundUserInfoData.PlayerId == _authService.Token && _roundUserInfoData.IsGuest
                                    ? ScriptLocalization.player_self
                                    : PlayerNameFormatter.Format(_roundUserInfoData.Nickname, MAX_NICKNAME_LENGTH);
            }
        }

        [Inject]
        private void Init(IAuthService authService)
        {
            _authService = authService;
        }

        private void SwitchViewMode()
        {
            switch (_mode)
            {
                case Mode.Empty:
                    _animator.SetTrigger("ShowEmpty");
                    break;

                case Mode.Search:
                    _animator.SetTrigger("ShowSearch");
                    break;

                case Mode.Short:
                    _animator.SetTrigger("ShowShort");
                    break;

                case Mode.Full:
                    _animator.SetTrigger("ShowFull");
                    break;
            }
        }

        private IEnumerator PlaySfxAfterSec(float delaySec)
        {
            yield return new WaitForSeconds(delaySec);
            if (_fullViewInSfx != null)
            {
                _fullViewInSfx.Play();
            }
        }

        public void PlayFindUserSound()
        {
            StartCoroutine(PlaySfxAfterSec(PLAY_SOUND_DELAY));
        }

        /// <summary>
        /// Dims the slot by setting the group's alpha to 0.5, with no change to color;
        /// SetToBaseColor restores it to 1.
        /// </summary>
        public void SetToGrayscaleColor()
        {
            _canvasGroup.alpha = 0.5f;
        }

        public void SetToBaseColor()
        {
            _canvasGroup.alpha = 1f;
        }
    }
}
