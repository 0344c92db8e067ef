/*
 * Write-only view that prints four values of a UserStatistic into their text fields.
 */
using Assets.Scripts.Domain;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Scenes.Profile
{
    public class ProfileTextDataView : MonoBehaviour
    {
        public TextMeshProUGUI Intelligence;
        public TextMeshProUGUI TotalWins;
        public TextMeshProUGUI MaxWinAtRow;
        public TextMeshProUGUI MaxWinAtRowCurrent;

        public UserStatistic Data
        {
            set
            {
                // Each value is written in its default string form through "{0}"; the setter
                // expects a non-null statistic.
                Intelligence.text = string.Format("{0}", value.IntelligenceTotal);
                TotalWins.text = string.Format("{0}", value.TotalWins);
                MaxWinAtRow.text = string.Format("{0}", value.WinInARow);
                MaxWinAtRowCurrent.text = string.Format("{0}", value.WinInARowCurrent);
            }
        }
    }
}
