/*
 * Builds the help text from a localized description, the crown count and the matching plural form
 * of the word for crown.
 */
using Assets.Scripts.UI;
using Assets.Scripts.UI.Utils;
using I2.Loc;

namespace Assets.Scripts.Quests.View
{
    public class QuestHelpDialogView : MessageBoxBase
    {
        public void SetCrownAmount(int amount)
        {
            MessageText = string.Format(ScriptLocalization.quest_help_description_4, amount, PluralFormsUtil.GetPlural(amount, ScriptLocalization.quest_crown_plural));
        }
    }
}
