/*
 * Drives the help power-up, which types a suggested word into the input. Init builds two word
 * lists from the dictionary: one from the round's word, one from the word plus the bonus char.
 * Both go to the help bonus controller, which decides whether help is available. Activating
 * notifies the help handler and runs a coroutine that first submits an earlier help word still
 * being shown, then clears input and types the next suggestion.
 */
using System.Collections;
using System.Linq;
using Assets.Scripts.Domain;
using Assets.Scripts.Network.DataProviders.PowerupsProviders;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame.PowerUps
{
    public class BonusHelpController : PowerUpControllerBase
    {
        private IEnteredWordController _wordController;
        private ICharInputController _charSetController;
        private IHelpEventHandler _helpEventHandler;
        private HelpBonusController _helpBonusController;
        private WordDictionary _wordDictionary;
        private IBonusCharDataProvider _bonusCharDataProvider;

        [Inject]
        private void Init(
            IHelpEventHandler helpPrivder,
            IEnteredWordController wordController,
            ICharInputController charSetController,
            HelpBonusController helpBonusController,
            WordDictionary wordDictionary,
            IBonusCharDataProvider bonusCharDataProvider)
        {
            _bonusCharDataProvider = bonusCharDataProvider;
            _wordDictionary = wordDictionary;
            _helpBonusController = helpBonusController;
            _helpEventHandler = helpPrivder;
            _charSetController = charSetController;
            _wordController = wordController;
            _bonusCharDataProvider.BonusCharActivated += OnBonusCharActivated;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _bonusCharDataProvider.BonusCharActivated -= OnBonusCharActivated;
        }

        private void OnBonusCharActivated(object sender, BonusCharActivatedArgs bonusCharActivatedArgs)
        {
            // The true argument is the bonus-char-opened flag, since this event means the bonus
            // char has just opened.
            Interactable = _helpBonusController.CanHelp(true);
        }

        protected override void OnActivate()
        {
            _helpEventHandler.ActivateHelpWord();
            StartCoroutine(ShowHelp());
        }

        private IEnumerator ShowHelp()
        {
            // Disabled for the whole sequence and re-evaluated at its end.
            Interactable = false;
            var hasLastHelpWord = !string.IsNullOrEmpty(_helpBonusController.LastHelpWord);
            var wordInProcess = string.Equals(_wordController.CurrentWord, _helpBonusController.LastHelpWord);
            // If the current word is the last help word, it is submitted with a simulated enter,
            // and after 0.2 s the coroutine starts over. The nested run sets Interactable itself,
            // and the outer run sets it again when it resumes.
            if (hasLastHelpWord && wordInProcess)
            {
                _charSetController.SimulateEnter();
                yield return new WaitForSeconds(0.2f);
                yield return ShowHelp();
            }
            else
            {
                // Clears the entered word and the char set, then waits 0.2 s before typing the
                // help chosen for the current bonus-char state.
                _wordController.Reset();
                _charSetController.ResetCharSet();
                yield return new WaitForSeconds(0.2f);
                var help = _helpBonusController.GetHelp(_charSetController.IsBonusCharOpened);
                _charSetController.SimulateWordType(help);
            }

            Interactable = _helpBonusController.CanHelp(_charSetController.IsBonusCharOpened);
        }
        
        public override void Restore(GameTimeLineDetector state)
        {
            // The bonus char counts as opened when any used power-up in the current round is
            // BonusChar.
            Init(state.CurrentRound.Word, state.CurrentRound.BonusChar, state.CurrentRound.UsedPowerUps.Any(p => p.PowerUp == PowerUp.BonusChar));
        }

        public void Init(string word, char bonusChar, bool bonusCharOpened)
        {
            // Earlier help state is cleared before the new lists are loaded.
            _helpBonusController.Cleanup();
            var generator = new WordsFromWord();
            var words = generator.Generate(_wordDictionary.Dictionary, word);
            // Example: word "stone" with bonus char 'r' generates from "stoner", so the bonus list
            // can use the extra letter.
            var bonusWords = generator.Generate(_wordDictionary.Dictionary, word + bonusChar);
            _helpBonusController.Init(words, bonusWords);
            Interactable = _helpBonusController.CanHelp(bonusCharOpened);
        }
    }

}
