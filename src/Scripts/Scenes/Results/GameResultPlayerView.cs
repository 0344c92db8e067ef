/*
 * Shows one podium slot on the results screen. Setting Data fills the avatar, nickname, prize and
 * rank, and clears the repeat and left-room states. GameResultController then sets ReadyToRepeat
 * or calls LeaveRoom as restart events arrive for that player.
 */
using System;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Extensions;
using Assets.Scripts.Network;
using Assets.Scripts.UI.Chat;
using Assets.Scripts.UI.Utils;
using TMPro;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.Results
{
	public class GameResultPlayerView : MonoBehaviour
	{
		[SerializeField] private ImageLoader AvatarLoader;
		[SerializeField] private TextMeshProUGUI Nickname;
		[SerializeField] private GamePrizeView PrizeView;
		[SerializeField] private PodiumView _podiumView;
		[SerializeField] private GameObject _panelView;
		[SerializeField] private GameObject _emptyView;
		[SerializeField] private ChatBubbleController ChatBubbleController;

		private PlayerGameResult _data;
		private IAuthService _authService;

		public GamePrizeView GamePrizeView { get { return PrizeView; } }
		public PlayerGameResult Data
		{
			get { return _data; }
			set
			{
				_data = value;
				// Assigning null leaves the previous visuals in place; the controller hides such
				// views itself.
				if(_data != null)
				{
					AvatarLoader.LoadImage(_data.PlayerInfo.PlayerId, _data.PlayerInfo.AvatarUrl);
					// The localized self label is used only when the signed-in user is a guest,
					// this player is a guest, and the player's id matches the auth token. Anyone
					// else gets a nickname capped at 15 characters.
					if (_authService.IsGuest && _data.PlayerInfo.PlayerId == _authService.Token && _data.PlayerInfo.IsGuest)
						Nickname.text = I2.Loc.ScriptLocalization.player_self;
					else
						Nickname.text = PlayerNameFormatter.Format(_data.PlayerInfo.Nickname, MAX_NICKNAME_LENGTH);
					PrizeView.GamePrize = _data.Prize;
					// This runs after the prize is set because clearing ready mode re-applies the
					// prize, resetting its amount to "0".
					ReadyToRepeat = false;
					LeftRoom = false;
					_podiumView.ResultRank = _data.Rank;
					
					ChatBubbleController.playerId = _data.PlayerInfo.PlayerId;
				}
			}
		}

		private bool _readyToRepeat;
		public bool ReadyToRepeat
		{
			get { return _readyToRepeat; }
			set
			{
				_readyToRepeat = value;
				// The podium hides the rank while the player wants a repeat or when there is no
				// data, and shows the rank otherwise.
				_podiumView.ResultRank = value || _data == null ? GameResultRank.None : _data.Rank;
				PrizeView.Repeat = value;
			}
		}

		private bool _leftRoom;
		public bool LeftRoom
		{
			get { return _leftRoom; }
			set
			{
				_leftRoom = value;
				_panelView.SetActive(!_leftRoom);
				_emptyView.SetActive(_leftRoom);
			}
		}

		[Inject]
		private void Init(IAuthService authService)
		{
			_authService = authService;
		}

		public void LeaveRoom()
		{
			// Random.Range with ints excludes the upper bound, so one of the three messages is
			// picked. The slot turns empty only in the message's completion callback.
			ChatBubbleController.ShowMessage(_leaveRoomMessages[UnityEngine.Random.Range(0, _leaveRoomMessages.Length)], () => LeftRoom = true);
		}

		private static readonly ChatMessageDescription[] _leaveRoomMessages =
		{
			ChatMessageDescription.CreateText("gameresults_message_sorrybusy1", "00AB5A"),
			ChatMessageDescription.CreateText("gameresults_message_sorrybusy2", "0891FB"),
			ChatMessageDescription.CreateText("gameresults_message_sorrybusy3", "FE55B8")
		};
		
		private const int MAX_NICKNAME_LENGTH = 15;
	}
}
