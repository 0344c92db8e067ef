using Assets.Scripts.Leaderboard.Model;
using Assets.Scripts.UI.Utils;
using I2.Loc;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Scenes.Leaderboards
{
    /// <summary>
    /// One leaderboard row: place, avatar, name, score and the icon of the statistic ranked. The
    /// player's own row is highlighted.
    /// </summary>
    public class LeaderboardEntryView : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _placeText;
        [SerializeField] private TextMeshProUGUI _nameText;
        [SerializeField] private TextMeshProUGUI _scoreText;
        [SerializeField] private ImageLoader _avatarLoader;
        [SerializeField] private GameObject _intelligenceIcon;
        [SerializeField] private GameObject _goldIcon;
        [SerializeField] private GameObject _playerHighlight;
        [SerializeField] private int _maxNameLength = 20;

        /// <summary>
        /// isPlayer marks the row pinned for the current player; a row of the list whose entry is
        /// the player is highlighted as well.
        /// </summary>
        public void SetData(string playerId, bool isGuest, StatisticType statisticType, int place, LeaderboardEntry entry, bool isPlayer = false)
        {
            var isSelf = entry.PlayerId == playerId;

            _placeText.text = place.ToString();
            _nameText.text = isGuest && isSelf && entry.IsGuest
                ? ScriptLocalization.player_self
                : PlayerNameFormatter.Format(entry.Name, _maxNameLength);
            _scoreText.text = NumberFormatter.Delimited.Format(entry.Score);
            _intelligenceIcon.SetActive(statisticType == StatisticType.Intelligence);
            _goldIcon.SetActive(statisticType == StatisticType.Gold);
            _playerHighlight.SetActive(isPlayer || isSelf);
            _avatarLoader.LoadImage(entry.PlayerId, entry.AvatarUrl);
        }
    }
}
