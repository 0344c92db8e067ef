/*
 * Renders a podium badge for a result rank. Setting ResultRank refreshes the panel, crown, place,
 * wreath and score material from the data PodiumViewBuilder holds for that rank. Each image and
 * text reference is optional and is skipped when unassigned.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.UI.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Scenes.Results
{
    public class PodiumView : MonoBehaviour
    {
        [SerializeField]
        private PodiumViewBuilder _viewBuilder;

        [SerializeField]
        private Image _panel;

        [SerializeField]
        private Image _wreath; 

        [SerializeField]
        private Image _crown;

        [SerializeField]
        private Image _place;

        [SerializeField]
        private TextMeshProUGUI _score;

        [SerializeField]
        private GameResultRank _rank = default;

        public GameResultRank ResultRank
        {
            get => _rank;
            set
            {
                // The visuals refresh only when SetStruct returns true; otherwise nothing is
                // redrawn.
                if (PropertySetter.SetStruct(ref _rank, value))
                    UpdateVisuals();
            }
        }

        /// <summary>
        /// Crown and place images are hidden when the rank's data has no sprite for them. The
        /// wreath depends only on the rank and appears just for first place, whatever the builder
        /// data holds.
        /// </summary>
        private void UpdateVisuals()
        {
            var viewData = _viewBuilder.GetViewData(_rank);

            if (_panel != null)
                _panel.sprite = viewData.Panel;

            if(_crown != null)
            {
                _crown.gameObject.SetActive(viewData.Crown != null);
                _crown.sprite = viewData.Crown;
            }

            if(_place != null)
            {
                _place.gameObject.SetActive(viewData.Place != null);
                _place.sprite = viewData.Place;
            }

            if (_wreath != null)
            {
                _wreath.gameObject.SetActive(_rank == GameResultRank.Place1);
            }

            if (_score != null)
            {
                _score.fontMaterial = viewData.ScoreMaterial;
            }
        }

        private static string RankToPlaceString(GameResultRank rank)
        {
            switch (rank)
            {
                case GameResultRank.Place1:
                    return "1";
                case GameResultRank.Place2:
                    return "2";
                case GameResultRank.Place3:
                    return "3";
                default:
                    return string.Empty;
            }
        }
    }
}
