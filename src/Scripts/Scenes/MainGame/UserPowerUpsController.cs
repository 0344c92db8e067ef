/*
 * Sets up the four power-up controllers, each injected by its PowerUp id. UpdatePowerUps first
 * lets each controller restore itself from the timeline state. It then gives each controller a new
 * PowerUpInfo whose amount comes from the power-ups monitor.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Scenes.MainGame.PowerUps;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame
{
    public class UserPowerUpsController 
    {
        private readonly PowerUpControllerBase _addTime;
        private readonly PowerUpControllerBase _showWord;
        private readonly PowerUpControllerBase _help;
        private readonly PowerUpControllerBase _bonusChar;

        private readonly BonusHelpController _helpController;
        private readonly IPowerUpsMonitor _powerUpsMonitor;

        /// <summary>
        /// Zenject selects each controller by the Id in its Inject attribute, so all four ids need
        /// matching bindings.
        /// </summary>
        public UserPowerUpsController(
            IPowerUpsMonitor powerUpsMonitor,
            [Inject(Id = PowerUp.AddTime)] PowerUpControllerBase addTime,
            [Inject(Id = PowerUp.ShowWords)] PowerUpControllerBase showWord,
            [Inject(Id = PowerUp.Help)] PowerUpControllerBase help,
            [Inject(Id = PowerUp.BonusChar)] PowerUpControllerBase bonusChar)
        {
            _powerUpsMonitor = powerUpsMonitor;
            _bonusChar = bonusChar;
            _help = help;
            _showWord = showWord;
            _addTime = addTime;
        }
        
        public void UpdatePowerUps(GameTimeLineDetector state)
        {
            RestoreBonus(_help, state);
            RestoreBonus(_addTime, state);
            RestoreBonus(_bonusChar, state);
            RestoreBonus(_showWord, state);
            
            InitPowerUp(_addTime, PowerUp.AddTime, _powerUpsMonitor.GetInfo(PowerUp.AddTime));
            InitPowerUp(_bonusChar, PowerUp.BonusChar, _powerUpsMonitor.GetInfo(PowerUp.BonusChar));
            InitPowerUp(_help, PowerUp.Help, _powerUpsMonitor.GetInfo(PowerUp.Help));
            InitPowerUp(_showWord, PowerUp.ShowWords, _powerUpsMonitor.GetInfo(PowerUp.ShowWords));
        }

        private void RestoreBonus(PowerUpControllerBase bonus, GameTimeLineDetector state)
        {
            // Restore is skipped for a null controller and whenever the state has no current
            // round. In that case only the amounts from the monitor are applied.
            if (bonus != null && state.CurrentRound != null)
            {
                bonus.Restore(state);
            }
        }
        
        private void InitPowerUp(PowerUpControllerBase powerUpController, PowerUp powerUp, int amount)
        {
            // Each call assigns a new PowerUpInfo built from the monitor's amount, so this step
            // does not add to the previous amount.
            powerUpController.Data = new PowerUpInfo {
                PowerUp = powerUp,
                Amount = amount
            };
        }
    }
}
