/*
 * Shows one player slot on the repeat-game waiting screen: nickname, avatar, bet value and one of
 * four animated modes. The Data setter copies the nickname and bet from a GamePlayerInfo and
 * redraws once. The Nickname, Bet and CurrentMode setters redraw only when PropertySetter returns
 * true. ReplayController reads BetValue for the fund animation and calls LeaveRoom, which shows a
 * randomly chosen bubble message and passes a callback that switches the slot to Left.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Network;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Chat;
using Assets.Scripts.UI.Utils;
using I2.Loc;
using System.Collections;
using TMPro;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Scenes.SearchOpponents
{
    public class ReplayPlayerView : MonoBehaviour
    {
        /// <summary>
        /// Three localized message keys, each with a bubble color; LeaveRoom picks one at random.
        /// </summary>
        private static readonly ChatMessageDescription[] LeaveRoomMessages =
        {
            ChatMessageDescription.CreateText("gameresults_message_sorrybusy1", "00AB5A"),
            ChatMessageDescription.CreateText("gameresults_message_sorrybusy2", "0891FB"),
            ChatMessageDescription.CreateText("gameresults_message_sorrybusy3", "FE55B8")
        };

        public enum ViewMode
        {
            Empty,
            Wait,
            Full,
            Left,
        }

        [SerializeField]
        private Animator _animator;

        [SerializeField]
        private TextMeshProUGUI _nicknameText;

        [SerializeField]
        private ImageLoader _avatarLoader;

        [SerializeField]
        private AnimatedValueController _betValueController;

        [SerializeField]
        private ChatBubbleController _chatBubbleController;

        [SerializeField]
        private AudioSource _fullViewInSfx;

        private ViewMode _viewMode;

        private GamePlayerInfo _data;

        private string _nickname;
        private int _bet;

        private IAuthService _authService;

        private const int MAX_NICK_NAME_LENGTH = 15;

        public string Nickname
        {
            get { return _nickname; }
            set
            {
                if (PropertySetter.SetClass(ref _nickname, value))
                {
                    UpdateVisuals();
                }
            }
        }

        public int Bet
        {
            get { return _bet; }
            set
            {
                if (PropertySetter.SetStruct(ref _bet, value))
                {
                    UpdateVisuals();
                }
            }
        }

        /// <summary>
        /// Exposes the bet display itself, not a number, because StartMakeFond passes these
        /// controllers to the prize fund animation.
        /// </summary>
        public AnimatedValueController BetValue
        {
            get { return _betValueController; }
        }

        public GamePlayerInfo Data
        {
            get { return _data; }
            set
            {
                _data = value;
                if (_data != null)
                {
                    // The fields are written directly rather than through the Nickname and Bet
                    // setters, so one UpdateVisuals call covers both. Assigning null leaves the
                    // displayed nickname, bet and avatar as they were.
                    _nickname = _data.Nickname;
                    _bet = _data.BetSoft;
                    UpdateVisuals();
                    _avatarLoader.LoadImage(_data.PlayerId, _data.AvatarUrl);
                }
            }
        }

        public ViewMode CurrentMode
        {
            get { return _viewMode; }
            set
            {
                // Assigning the current mode again does nothing, so no trigger or sound repeats.
                if (PropertySetter.SetStruct(ref _viewMode, value))
                {
                    SwitchViewMode();
                }
            }
        }

        [Inject]
        private void Init(IAuthService authService)
        {
            _authService = authService;
        }

        private void SwitchViewMode()
        {
            switch (_viewMode)
            {
                case ViewMode.Empty:
                    _animator.SetTrigger("ShowEmpty");
                    break;

                case ViewMode.Wait:
                    _animator.SetTrigger("ShowWait");
                    break;

                case ViewMode.Full:
                    _animator.SetTrigger("ShowFull");
                    // Full also plays the arrival sound one second later, and the coroutine skips
                    // playback when no AudioSource is assigned.
                    StartCoroutine(PlaySfxAfterSec(1f));
                    break;
                    
                case ViewMode.Left:
                    _animator.SetTrigger("ShowLeft");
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

        private void UpdateVisuals()
        {
            // Without _data the formatted nickname is shown; the "self" label
            // uses the same three-part check as the playoff slot.
            _nicknameText.text = _authService != null && _authService.IsGuest && _data != null && _data.PlayerId == _authService.Token && _data.IsGuest
                ? ScriptLocalization.player_self
                : PlayerNameFormatter.Format(_nickname, MAX_NICK_NAME_LENGTH);
            _betValueController.NotAnimatedValue = _bet;
        }

        public void LeaveRoom()
        {
            // Random.Range with int arguments excludes the upper bound, so the index is 0, 1 or 2.
            // The callback sets Left mode, which fires the ShowLeft trigger.
            _chatBubbleController.ShowMessage(
                                            LeaveRoomMessages[Random.Range(0, LeaveRoomMessages.Length)], 
                                            () => CurrentMode = ViewMode.Left);
        }
    }
}
