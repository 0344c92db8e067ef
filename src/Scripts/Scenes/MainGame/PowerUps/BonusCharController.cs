/*
 * Controls the bonus-character power-up. Activating it disables the button and asks the data
 * provider to open the bonus char. When the provider raises BonusCharActivated with the character,
 * the char set activates it and the bonus pad is shown. Restore derives the same pad and button
 * state from the round's record of used power-ups.
 */
using System.Linq;
using Assets.Scripts.Domain;
using Assets.Scripts.Network.DataProviders.PowerupsProviders;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame.PowerUps
{
    public class BonusCharController : PowerUpControllerBase
    {
        private IBonusCharDataProvider _dataProvider;
        private WordController _wordController;
        private CharSetController _charSetController;

        [Inject]
        private void Init(
            IBonusCharDataProvider dataProvider,
            WordController wordController,
            CharSetController charSetController)
        {
            _dataProvider = dataProvider;
            _wordController = wordController;
            _charSetController = charSetController;
            _dataProvider.BonusCharActivated += OnBonusCharActivated;
        }

        protected override void OnDestroy()
        {
            _dataProvider.BonusCharActivated -= OnBonusCharActivated;
            base.OnDestroy();
        }

        private void OnBonusCharActivated(object sender, BonusCharActivatedArgs args)
        {
            Interactable = false;
            // The character value comes from the provider's event args, not from local state.
            _charSetController.ActivateBonusChar(args.Value);
            _wordController.SetBonusPadVisibility(true);
        }
        
        protected override void OnActivate()
        {
            // The pad appears only after BonusCharActivated arrives, not here.
            Interactable = false;
            _dataProvider.ActivateBonusChar();
            base.OnActivate();
        }
        
        public override void Restore(GameTimeLineDetector state)
        {
            // Example: any BonusChar entry in UsedPowerUps shows the pad and disables the button;
            // with none, the pad is hidden and the button enabled.
            var opened = state.CurrentRound.UsedPowerUps.Any(p => p.PowerUp == PowerUp.BonusChar);
            _wordController.SetBonusPadVisibility(opened);
            Interactable = !opened;
        }
    }
}
