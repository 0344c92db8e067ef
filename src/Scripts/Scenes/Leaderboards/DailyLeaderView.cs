/*
 * Fills the leader card above the board from one LeaderboardEntry. The caller passes the viewer's
 * id and guest flag, so that a guest's own entry shows the localized self label instead of a name;
 * the icon shown matches the statistic ranked.
 */
using Assets.Scripts.Leaderboard.Model;
using Assets.Scripts.UI.Utils;
using I2.Loc;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Scenes.Leaderboards
{
    /// <summary>
    /// The day's leader above the leaderboard: avatar, name, score and the icon of the statistic
    /// ranked.
    /// </summary>
    public class DailyLeaderView : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _nameText;
        [SerializeField] private TextMeshProUGUI _scoreText;
        [SerializeField] private ImageLoader _avatarLoader;
        [SerializeField] private GameObject _intelligenceIcon;
        [SerializeField] private GameObject _goldIcon;
        [SerializeField] private int _maxNameLength = 20;

        public void SetData(string playerId, bool isGuest, StatisticType statisticType, LeaderboardEntry entry)
        {
            // All three must hold: the viewer is a guest, the entry's id matches the viewer's, and
            // the entry is a guest too. Otherwise the entry's name is formatted with
            // _maxNameLength.
            _nameText.text = isGuest && entry.PlayerId == playerId && entry.IsGuest
                ? ScriptLocalization.player_self
                : PlayerNameFormatter.Format(entry.Name, _maxNameLength);
            _scoreText.text = NumberFormatter.Delimited.Format(entry.Score);
            _intelligenceIcon.SetActive(statisticType == StatisticType.Intelligence);
            _goldIcon.SetActive(statisticType == StatisticType.Gold);
            _avatarLoader.LoadImage(entry.PlayerId, entry.AvatarUrl);
        }
    }
}
