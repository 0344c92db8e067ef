/*
 * Drives the add-time power-up button. Pressing it disables the button and asks the time-increase
 * handler to add time. When the handler raises TimeIncreased, the seconds go to the game timer and
 * the current round is recorded. Later allowed-changed events enable the button only for rounds
 * that are not yet recorded. Restore supplies the round that both steps use; until it is called
 * that round is null.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Domain;
using Assets.Scripts.Network.DataProviders.PowerupsProviders;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame.PowerUps
{
    public class BonusAddTimeController : PowerUpControllerBase
    {
        private GameTimer _gameTimer;
        private ITimeIncreaseEventHandler _timeIncreaseProvider;
        /// <summary>
        /// Rounds in which time was added. A round in this list never re-enables the button.
        /// </summary>
        private readonly List<RoundDescription> _rounds = new List<RoundDescription>();
        /// <summary>
        /// Current round, set only by Restore; it is the key that is both checked against and added
        /// to _rounds.
        /// </summary>
        private RoundDescription _round;

        [Inject]
        private void Init(GameTimer gameTimer, ITimeIncreaseEventHandler timeIncreaseProvider)
        {
            _timeIncreaseProvider = timeIncreaseProvider;
            _gameTimer = gameTimer;
            // Both subscriptions are removed in OnDestroy.
            _timeIncreaseProvider.TimeIncreased += ProviderOnTimeIncreased;
            _timeIncreaseProvider.TimeAddingAllowedChanged += OnTimeAddingAllowedChanged;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _timeIncreaseProvider.TimeIncreased -= ProviderOnTimeIncreased;
            _timeIncreaseProvider.TimeAddingAllowedChanged -= OnTimeAddingAllowedChanged;
        }

        private void OnTimeAddingAllowedChanged(object sender, TimeAddingAllowedChangedArgs args)
        {
            Debug.LogFormat("ADD TIME ALLOWED CHANGED HANDLE: {0}", args.IsAllowed);
            
            // Enabled only if adding is allowed and no time was added in this round yet.
            Interactable = args.IsAllowed && !_rounds.Contains(_round);
        }

        
        private void ProviderOnTimeIncreased(object sender, TimeIncreasedArgs args)
        {
            // The button is disabled before the time is added, and recording the round keeps any
            // later allowed event in this round from enabling it again.
            Interactable = false;
            _gameTimer.AddTime(args.SecToAdd);
            _rounds.Add(_round);
        }

        protected override void OnActivate()
        {
            // Only disables the button and sends the request; the time is added later in
            // ProviderOnTimeIncreased, once the handler reports the increase.
            Interactable = false;
            _timeIncreaseProvider.ActivateIncreaseTime();
        }
        
        public override void Restore(GameTimeLineDetector state)
        {
            _round = state.CurrentRound;
        }
    }
}
