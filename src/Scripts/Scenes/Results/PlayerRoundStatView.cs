/*
 * Shows one player's round summary in either of two layouts. Data fills the per-word rows from the
 * word stats and hides the cumulative word list. CumulativeModeData lists accepted words, longest
 * first, and clears the per-word rows. Both refresh the avatar, nickname, total score and chat
 * bubble id, and both share one stored round stat.
 */
using System;
using System.Linq;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Extensions;
using Assets.Scripts.Network;
using Assets.Scripts.Scenes.MainGame;
using Assets.Scripts.UI.Chat;
using Assets.Scripts.UI.Utils;
using TMPro;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.Results
{
	public class PlayerRoundStatView : MonoBehaviour
	{
		[SerializeField] private ImageLoader _imageLoader;
		[SerializeField] private RoundResultWordInfoView[] _wordInfoes;
		[SerializeField] private TextMeshProUGUI[] _cumulativeModeWords;
		[SerializeField] private TextMeshProUGUI _nickname;
		[SerializeField] private TextMeshProUGUI _totalScoreText;
		[SerializeField] private ChatBubbleController _chatBubbleController;
		[SerializeField] private ExtraPointController _extraPointController;
		
		private IAuthService _authService;

		[Inject]
		private void Init(IAuthService authService)
		{
			_authService = authService;
		}

		private PlayerRoundStat _data;
		
		private void CleanCumulativeModeWords()
		{
			foreach (var wordView in _cumulativeModeWords)
			{
				wordView.gameObject.SetActive(false);
			}
		}

		private void CleanBasicModeWords()
		{
			foreach (var wordView in _wordInfoes)
			{
				wordView.Data = null;
			}
		}
		
		private void UpdatePlayerInfo()
		{
			_imageLoader.LoadImage(_data.Player.PlayerId, _data.Player.AvatarUrl);
			// The localized self label appears only for a guest viewing their own guest entry,
			// matched by token. Other players get a nickname capped at 15 characters.
			if (_authService.IsGuest && _data.Player.PlayerId == _authService.Token && _data.Player.IsGuest)
				_nickname.text = I2.Loc.ScriptLocalization.player_self;
			else
				_nickname.text = PlayerNameFormatter.Format(_data.Player.Nickname, MAX_NICK_NAME_LENGTH);
		}
		
		private void UpdateScoreInfo()
		{
			// The total is the sum of all word scores, so an empty word list shows "0". Both
			// layouts use it.
			_totalScoreText.text = _data.WordStats.Sum(s => s.Score).ToString();
		}

		private void UpdateChatInfo()
		{
			_chatBubbleController.playerId = _data.Player.PlayerId;
		}
		
		public PlayerRoundStat Data
		{
			get
			{
				return _data;
			}
			set
			{
				_data = value;
				// A null value is stored but leaves the previous display unchanged.
				if (_data == null) return;
				UpdatePlayerInfo();
				CleanCumulativeModeWords();
				for (int i = 0; i < _wordInfoes.Length; ++i)
				{
					if (i < _data.WordStats.Length)
					{
						_wordInfoes[i].Data = _data.WordStats[i];
						// Only the row for the final word stat is flagged last; surplus rows get
						// null data.
						_wordInfoes[i].IsLast = (i == _data.WordStats.Length-1);
					}
					else
					{
						_wordInfoes[i].Data = null;
					}
				}
				UpdateScoreInfo();
				UpdateChatInfo();
			}
		}
		
		public PlayerRoundStat CumulativeModeData
		{
			get
			{
				return _data;
			}
			set
			{
				_data = value;
				if (_data == null) return;
				UpdatePlayerInfo();
				CleanBasicModeWords();
				// Sorts the data's own array in place by descending length, so the caller's
				// AcceptedWords order changes too.
				Array.Sort(_data.AcceptedWords, (x, y) => y.Length.CompareTo(x.Length));
				for (int i = 0; i < _cumulativeModeWords.Length; ++i)
				{
					if (i < _data.AcceptedWords.Length)
					{
						_cumulativeModeWords[i].gameObject.SetActive(true);
						// Each word is shown in upper case. Labels beyond the word count are
						// hidden, and extra words beyond the label count are not shown.
						_cumulativeModeWords[i].text = _data.AcceptedWords[i].ToUpper();
					}
					else
					{
						_cumulativeModeWords[i].gameObject.SetActive(false);
					}
				}
				UpdateScoreInfo();
				UpdateChatInfo();
			}
		}

		public void ShowExtraPoint()
		{
			_extraPointController.ShowExtraPoint();
		}

		public void HideExtraPoint()
		{
			_extraPointController.HideExtraPoint();
		}

		private const int MAX_NICK_NAME_LENGTH = 15;
	}
}
