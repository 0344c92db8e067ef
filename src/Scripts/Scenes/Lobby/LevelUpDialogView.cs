/*
 * A level-up dialog that writes the new level and the prize's total hard and soft amounts into its
 * text fields, skipping any field left unassigned, then opens itself.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.UI;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Scenes.Lobby
{
    public class LevelUpDialogView : MessageBoxBase
    {
        [SerializeField] private TextMeshProUGUI _hardText;
        [SerializeField] private TextMeshProUGUI _softText;
        [SerializeField] private TextMeshProUGUI _levelText;

        public void Show(int level, Money prize)
        {
            if (_hardText != null)
            {
                _hardText.text = $"{prize.TotalHard}";
            }
            if (_softText != null)
            {
                _softText.text = $"{prize.TotalSoft}";
            }
            if (_levelText != null)
            {
                _levelText.text = $"{level}";
            }
            // Texts are filled before opening so the dialog never shows stale values.
            Show();
        }
    }
}
