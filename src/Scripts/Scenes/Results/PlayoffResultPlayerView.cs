/*
 * Shows one player's playoff result. Assigning PlayerGameResultData loads the avatar, sets the
 * name and podium rank and caches the player id. SetRoundResults then uses that id to pick the
 * player's entries from every round and sum their scores, while the extra point badge is delegated
 * to ExtraPointController.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto;
using Assets.Scripts.Domain.Extensions;
using Assets.Scripts.Network;
using Assets.Scripts.Scenes.MainGame;
using Assets.Scripts.UI.Utils;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.Results
{
    public class PlayoffResultPlayerView : MonoBehaviour
    {
        [SerializeField] private ImageLoader AvatarLoader = null;
        [SerializeField] private TMPro.TextMeshProUGUI Nickname = null;
        [SerializeField] private PodiumView _podiumView = null;
        [SerializeField] private TMPro.TextMeshProUGUI[] _roundResultText = null;
        [SerializeField] private TMPro.TextMeshProUGUI[] _scoreRoundResultText = null;
        [SerializeField] private TMPro.TextMeshProUGUI _resultText = null;
        [SerializeField] private ExtraPointController _extraPointController = null;

        private PlayerGameResult _data = null;

        private string _playerId;
        private IAuthService _authService;

        private const int MAX_NICKNAME_LENGTH = 15;

        public PlayerGameResult PlayerGameResultData
        {
            get => _data;
            set
            {
                // Assigning null only clears the stored data; the avatar, name, podium and cached
                // player id keep their previous values.
                _data = value;
                if (_data != null)
                {
                    _playerId = _data.PlayerInfo.PlayerId;

                    AvatarLoader.LoadImage(_data.PlayerInfo.PlayerId, _data.PlayerInfo.AvatarUrl);

                    
                    // The localized self label replaces the name only when the session is a guest,
                    // this player's id equals the auth token and the player is marked as a guest.
                    // Otherwise PlayerNameFormatter formats the nickname to a limit of 15.
                    Nickname.text = _authService.IsGuest &&
                                          _data.PlayerInfo.PlayerId == _authService.Token &&
                                          _data.PlayerInfo.IsGuest ? I2.Loc.ScriptLocalization.player_self : PlayerNameFormatter.Format(_data.PlayerInfo.Nickname, MAX_NICKNAME_LENGTH);

                    

                    _podiumView.ResultRank = _data.Rank;
                }
            }
        }

        [Inject]
        private void Init(IAuthService authService)
        {
            _authService = authService;
        }

        /// <summary>
        /// Requires PlayerGameResultData to be set first. Each round adds the score of the player's
        /// last WordStats entry, so WordStats must be non-empty and both text arrays need at least
        /// as many slots as there are rounds. Example: last scores of 5, 7 and 3 label rounds 1 to
        /// 3 and give a total of 15. A round without this player adds nothing and leaves its labels
        /// unchanged.
        /// </summary>
        public void SetRoundResults(RoundResultDto[] roundResults)
        {
            var score = 0;
            for (var i = 0; i < roundResults.Length; i++)
            {
                foreach (var playerState in roundResults[i].PlayerStates)
                {
                    if(playerState.Player.PlayerId == _playerId)
                    {
                        score += playerState.WordStats[playerState.WordStats.Length - 1].Score;
                        _roundResultText[i].text = string.Format(I2.Loc.ScriptLocalization.arena_playoff_tour_round_result_description, (i + 1));
                        _scoreRoundResultText[i].text = playerState.WordStats[playerState.WordStats.Length - 1].Score.ToString();
                    }
                }
            }
            _resultText.text = score.ToString();
        }

        public void ShowExtraPoint()
        {
            _extraPointController.ShowExtraPoint();
        }

        public void HideExtraPoint()
        {
            _extraPointController.HideExtraPoint();
        }
    }
}
