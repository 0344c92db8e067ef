/*
 * Controls the power-up that shows opponents' words. The button starts disabled and is enabled
 * whenever a score change carries a word submitted by a player whose id differs from the user's
 * auth token. Activating it disables the button and asks the provider to show words. Restore
 * rebuilds the same rule from the round state.
 */
using System.Linq;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Network.DataProviders.PowerupsProviders;
using Assets.Scripts.Domain;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame.PowerUps
{
    public class BonusShowWordController : PowerUpControllerBase
    {
        private IShowOpponentWordProvider _infoProvider;
        private IGameEventHandler _gameEventHandler;
        private IAuthService _authService;

        [Inject]
        private void Init(IShowOpponentWordProvider infoProvider, IGameEventHandler gameEventHandler, IAuthService authService)
        {
            _authService = authService;
            _gameEventHandler = gameEventHandler;
            _infoProvider = infoProvider;
            _gameEventHandler.PlayerScoreChanged += OnPlayerScoreChanged;
        }

        protected override void Awake()
        {
            base.Awake();
            // Stays disabled until an opponent submits a word.
            Interactable = false;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _gameEventHandler.PlayerScoreChanged -= OnPlayerScoreChanged;
        }

        private void OnPlayerScoreChanged(object sender, PlayerScoreChangedArgs args)
        {
            // The user's own submissions never enable the button.
            if (!string.Equals(args.SubmitedWord.PlayerId, _authService.Token))
            {
                Interactable = true;
            }
        }
        
        protected override void OnActivate()
        {
            Interactable = false;
            _infoProvider.ActivateShowWords();
        }
        
        public override void Restore(GameTimeLineDetector state)
        {
            Interactable = false;
            var words = state.CurrentWords;
            var currentUserId = _authService.Token;
            // The newest word by TimeSec from anyone but the user; it is null when only the user,
            // or nobody, has submitted.
            var opponentWord = words.Where(w => string.CompareOrdinal(w.PlayerId, currentUserId) != 0).OrderByDescending(w => w.TimeSec).FirstOrDefault();
            if (opponentWord != null)
            {
                var lastShowWordsUse = state.CurrentRound.UsedPowerUps
                    .Where(p => p.PowerUp == PowerUp.ShowWords && string.Equals(p.PlayerId, currentUserId))
                    .OrderByDescending(p => p.TimeSec)
                    .FirstOrDefault();
                bool neverUsed = lastShowWordsUse == null;
                // Example: the user's last ShowWords use was at 30 s and the newest opponent word
                // at 42 s, so 30 < 42 enables the button. If that word was at 25 s, or also at 30
                // s, the button stays disabled.
                Interactable = neverUsed || lastShowWordsUse.TimeSec < opponentWord.TimeSec;
            }
        }
    }
}
