/*
 * Dialog that shows the first definition of a dictionary entry, with its first example in italics,
 * plus a caption for the round.
 */
using Assets.Scripts.UI;
using TMPro;
using UnityEngine;
using Wiktionary;

namespace Assets.Scripts.Scenes.Results
{
    public class WordDefinitionDialogView : MessageBoxBase
    {
        [SerializeField] private TextMeshProUGUI _roundText;

        public void Show(WiktionaryEntry entry, string roundText)
        {
            SetData(entry, roundText);
            Show();
        }

        /// <summary>
        /// Acts as a toggle: calling Show on a dialog that is already open closes it instead.
        /// </summary>
        public override void Show()
        {
            if (!IsShown)
                base.Show();
            else
                Close();
        }
        
        public void SetData(WiktionaryEntry entry, string roundText)
        {
            // The caption is the word in upper case, or empty when there is no entry or no word.
            CaptionText = entry == null || entry.word == null
                ? string.Empty 
                : entry.word.ToUpper();
            MessageText = FormatDefinition(entry);
            _roundText.text = roundText;
        }

        private string FormatDefinition(WiktionaryEntry entry)
        {
            // A null entry, or one with no definitions, leaves the message empty.
            if(entry == null || entry.definitions.Count ==0)
                return string.Empty;  
            
            var output = new System.Text.StringBuilder();

            // Only the first definition is used, and a null definition text becomes an empty line.
            output.AppendLine((entry.definitions[0].definition ?? ""));
            if (entry.definitions[0].examples.Count > 0)
            {
                // A blank line separates the example, which is wrapped in italic rich-text tags
                // that TextMeshPro renders.
                output.AppendLine();
                output.AppendFormat("<i>{0}</i>", (entry.definitions[0].examples[0].example ?? ""));
            }

            return output.ToString();
        }
    }
}
