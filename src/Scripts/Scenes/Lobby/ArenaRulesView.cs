/*
 * Fills the arena rules panel from an ArenaResourceDto: the score-mode and winner-rule texts, a
 * rounds-and-duration sentence with plural words, the difficulty marks and localized difficulty
 * name, the intelligence-bonus sprite and, when present, the bet amount with a currency icon.
 * Every field except the bet text is used without a null check, so each must be assigned.
 */
using Assets.Scripts.UI.Utils;
using Assets.Scripts.Domain.Dto.Resources;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Scenes.Lobby
{
    public class ArenaRulesView : MonoBehaviour
    {
        [SerializeField] TextMeshProUGUI _scoreModeDescriptionText = null;
        [SerializeField] TextMeshProUGUI _winnerDescriptionText = null;
        [SerializeField] TextMeshProUGUI _infoRoundsText = null;
        [SerializeField] TextMeshProUGUI _infoDifficultyValueText = null;
        [SerializeField] Image _bonusIntelligenceImage = null;
        [SerializeField] ArenaDifficultyView _arenaDifficultyView = null;
        [SerializeField] TextMeshProUGUI _betAmountText = null;
        [SerializeField] GameObject _betHardRewardGO = null;
        [SerializeField] GameObject _betSoftRewardGO = null;
        [SerializeField] SpriteByTagProvider _bonusIntelligenceSprites = null;

        public void SetData(ArenaResourceDto data)
        {
            // If neither score-mode flag is set, the text keeps whatever it showed before.
            if (data.IsCululativeScoreMode)
                _scoreModeDescriptionText.text = I2.Loc.ScriptLocalization.arena_cumulative_score_mode_description;
            else if (data.IsMostValuableScoreMode)
                _scoreModeDescriptionText.text = I2.Loc.ScriptLocalization.arena_most_valuable_score_mode_description;

            if (data.OneWinner)
                _winnerDescriptionText.text = I2.Loc.ScriptLocalization.arena_one_winner_description;
            else
                _winnerDescriptionText.text = I2.Loc.ScriptLocalization.arena_normal_bank_distribution_description;

            // Arguments are rounds count, its plural word, duration count and its plural word.
            // Each word is picked by PluralFormsUtil from the count and a localized plural term.
            _infoRoundsText.text = string.Format(I2.Loc.ScriptLocalization.arena_rounds_and_duration,
                data.Rounds,
                PluralFormsUtil.GetPlural(data.Rounds, I2.Loc.ScriptLocalization.arena_round_plural),
                data.Duration,
                PluralFormsUtil.GetPlural(data.Duration, I2.Loc.ScriptLocalization.arena_second_plural));

            // ArenaDifficultyView clamps this to its mark count.
            _arenaDifficultyView.Value = data.Difficulty;
            _infoDifficultyValueText.text = I2.Loc.LocalizationManager.GetTranslation(data.DifficultyTermId);
            // The sprite is looked up by the multiplier's ToString text as the tag; a multiplier
            // of 2 looks up "2".
            _bonusIntelligenceImage.sprite = _bonusIntelligenceSprites[data.IntelligenceMultiplier.ToString()];

            // The bet section is optional and keyed on the amount text alone. Playoff mode shows
            // the hard-reward icon, and other modes show the soft one.
            if (_betAmountText != null)
            {
                _betHardRewardGO.SetActive(data.IsPlayoffGameMode);
                _betSoftRewardGO.SetActive(!data.IsPlayoffGameMode);
                // The price amount is shortened with NumberFormatter.ScaledThousands.
                _betAmountText.text = NumberFormatter.ScaledThousands.Format(data.Info.Price.Amount);
            }
        }
    }
}
