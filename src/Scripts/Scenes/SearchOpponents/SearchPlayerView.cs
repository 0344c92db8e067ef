/*
 * Shows one player slot on the search screen. Setting CurrentMode fires the Animator trigger for
 * that mode, and for Full it also plays a sound after a short delay. Setting GamePlayerInfoData
 * fills the avatar, nickname and bet text and shows the prize object; the search controller sets
 * this data before switching a slot to Full.
 */
using System.Collections;
using Assets.Scripts.Domain;
using Assets.Scripts.Network;
using Assets.Scripts.UI.Utils;
using I2.Loc;
using TMPro;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.SearchOpponents
{
    public class SearchPlayerView : MonoBehaviour
    {
        public enum Mode
        {
            Empty,
            Search,
            Full,
            Short,
        }

        [SerializeField] private Animator _animator;
        [SerializeField] private TextMeshProUGUI _nickname;
        [SerializeField] private ImageLoader _avatarLoader;
        [SerializeField] private AudioSource _fullViewInSfx;
        [SerializeField] private GameObject _prizeGO;
        [SerializeField] private TextMeshProUGUI _prizeText;
        [SerializeField] private BubbleAnimView _bubbleAnimView;

        public GameObject PrizeGO => _prizeGO;

        public string CurrentBetAmountText
        {
            set => _prizeText.text = value;
        }

        public BubbleAnimView BubbleAnim => _bubbleAnimView;

        private Mode _mode;

        /// <summary>
        /// Setting a mode always fires its trigger again, even when the mode is unchanged; Short is
        /// stored but fires no trigger.
        /// </summary>
        public Mode CurrentMode
        {
            get => _mode;
            set
            {
                _mode = value;
                SwitchViewMode();
            }
        }

        private GamePlayerInfo _gamePlayerInfoData;

        /// <summary>
        /// Expects a non-null value and relies on _authService injected through Init. A guest
        /// seeing their own entry gets the localized self label, and anyone else gets the nickname
        /// formatted with a limit of 15.
        /// </summary>
        public GamePlayerInfo GamePlayerInfoData
        {
            get => _gamePlayerInfoData;
            set
            {
                _gamePlayerInfoData = value;
                _avatarLoader.LoadImage(_gamePlayerInfoData.PlayerId, _gamePlayerInfoData.AvatarUrl, isSearchLoading: true);

                _nickname.text = _authService.IsGuest
                             && _gamePlayerInfoData.PlayerId == _authService.Token
                             && _gamePlayerInfoData.IsGuest
                    ? ScriptLocalization.player_self
                    : PlayerNameFormatter.Format(_gamePlayerInfoData.Nickname, MAX_NICKNAME_LENGTH);
                _prizeText.text = NumberFormatter.ScaledThousands.Format(_gamePlayerInfoData.BetSoft);
                _prizeGO.SetActive(true);
            }
        }

        private IAuthService _authService;

        [Inject]
        private void Init(IAuthService authService)
        {
            _authService = authService;
        }

        private const int MAX_NICKNAME_LENGTH = 15;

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
                case Mode.Full:
                    _animator.SetTrigger("ShowFull");
                    StartCoroutine(PlaySfxAfterSec(PLAY_SOUND_DELAY));
                    break;
                default:
                    return;
            }
        }

        private const float PLAY_SOUND_DELAY = 0.4f;

        /// <summary>
        /// Waits delaySec seconds (0.4 when switching to Full), then plays the sound only if an
        /// audio source is assigned.
        /// </summary>
        private IEnumerator PlaySfxAfterSec(float delaySec)
        {
            yield return new WaitForSeconds(delaySec);

            if (_fullViewInSfx != null)
            {
                _fullViewInSfx.Play();
            }
        }
    }
}
