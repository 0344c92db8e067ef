/*
 * Keeps the player's count of each of four power-ups. It raises PowerUpAmountChanged when a count
 * moves and PowerUpActivated when a power-up is used. Counts come from three sources: server bonus
 * info replaces them, shop purchases add to them, and activations subtract one. An activation
 * costs a power-up only if a matching request was recorded first, and recorded requests are
 * dropped when a round starts or finishes. Dispose detaches handlers and clears the provider
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Network.DataProviders.PowerupsProviders;

namespace Assets.Scripts.Scenes.MainGame.PowerUps
{
    public class PowerUpsMonitor : IPowerUpsMonitor, IDisposable
    {
        public event EventHandler<PowerUpActivatedArgs> PowerUpActivated;
        public event EventHandler<PowerUpAmountChangedArgs> PowerUpAmountChanged;

        private IShowOpponentWordProvider _showOpponentWordProvider;
        private IHelpEventHandler _helpEventHandler;
        private IBonusCharDataProvider _bonusCharDataProvider;
        private ITimeIncreaseEventHandler _timeIncreaseEventHandler;
        private IShopOperationService _shopOperationService;
        private IUserPowerupsInfoProvider _powerupsInfoProvider;
        private readonly IGameProcessController _gameProcessController;

        public PowerUpsMonitor(ITimeIncreaseEventHandler timeIncreaseEventHandler,
                                IBonusCharDataProvider bonusCharDataProvider,
                                IHelpEventHandler helpEventHandler,
                                IShowOpponentWordProvider showOpponentWordProvider,
                                IShopOperationService shopOperationService,
                                IUserPowerupsInfoProvider powerupsInfoProvider,
                                IGameProcessController gameProcessController)
        {
            _powerupsInfoProvider = powerupsInfoProvider;
            _powerupsInfoProvider.UserBonusesReceived += OnUserBonusesReceived;

            _showOpponentWordProvider = showOpponentWordProvider;
            _showOpponentWordProvider.ShowWordsRequested += OnShowWordsRequested;
            _showOpponentWordProvider.ShowWordsActivated += OnShowWordsActivated;

            _helpEventHandler = helpEventHandler;
            _helpEventHandler.HelpWordRequested += OnHelpWordRequested;
            _helpEventHandler.HelpWordActivated += OnHelpActivated;

            _bonusCharDataProvider = bonusCharDataProvider;
            _bonusCharDataProvider.BonusCharRequested += OnBonusCharRequested;
            _bonusCharDataProvider.BonusCharActivated += OnBonusCharActivated;

            _timeIncreaseEventHandler = timeIncreaseEventHandler;
            _timeIncreaseEventHandler.TimeIncreaseRequested += OnTimeIncreaseRequested;
            _timeIncreaseEventHandler.TimeIncreased += OnAddTimeActivated;

            _shopOperationService = shopOperationService;
            _shopOperationService.ShopItemBought += OnShopItemBought;

            _gameProcessController = gameProcessController;
            _gameProcessController.StartingGameRound += OnStartingGameRound;
            _gameProcessController.GameRoundFinished += OnGameRoundFinished;
        }

        /// <summary>
        /// Current count per power-up, seeded with 0 for the four known types so GetInfo and the
        /// shop and activation paths can index them directly; server info may add other keys.
        /// </summary>
        private readonly Dictionary<PowerUp, int> PowerUps = new Dictionary<PowerUp, int>
        {
            {PowerUp.BonusChar, 0},
            {PowerUp.AddTime, 0},
            {PowerUp.Help, 0},
            {PowerUp.ShowWords, 0}
        };

        /// <summary>
        /// One entry per request not yet matched by an activation; duplicates are kept, so two
        /// requests let two activations each cost one.
        /// </summary>
        private List<PowerUp> _pendingRequests = new List<PowerUp>();

        private void OnGameRoundFinished(object sender, EventArgs e)
        {
            // Clearing at both round boundaries means a request from one round never makes an
            // activation in the next cost a power-up.
            _pendingRequests.Clear();
        }

        private void OnStartingGameRound(object sender, EventArgs e)
        {
            _pendingRequests.Clear();
        }

        /// <summary>
        /// Maps the four power-up shop item types to power-ups and throws
        /// ArgumentOutOfRangeException for any other type.
        /// </summary>
        internal static PowerUp GetPowerUpByShopItemType(ShopItemType shopItemType)
        {
            switch (shopItemType)
            {
                case ShopItemType.AddTime:
                    return PowerUp.AddTime;
                case ShopItemType.BonusChar:
                    return PowerUp.BonusChar;
                case ShopItemType.Help:
                    return PowerUp.Help;
                case ShopItemType.ShowWords:
                    return PowerUp.ShowWords;
                default:
                    throw new ArgumentOutOfRangeException("shopItemType", shopItemType, null);
            }
        }

        public int GetInfo(PowerUp powerUp)
        {
            // Throws KeyNotFoundException for a power-up that was never seeded or received.
            return PowerUps[powerUp];
        }

        protected virtual void OnUserBonusesReceived(object sender, UserBonusesInfoReceivedArgs args)
        {
            // ToDictionary throws ArgumentException if the server list names a power-up twice.
            // Only listed power-ups are updated; ones missing from the list keep their counts.
            foreach (var powerupInfo in args.UserPowerups.ToDictionary(p => p.PowerUp, p => p.Amount))
            {
                int oldCount;
                // For a power-up not yet in the dictionary, oldCount stays 0, so a received count
                // of 0 adds nothing and any other count adds the key and raises a change from 0.
                PowerUps.TryGetValue(powerupInfo.Key, out oldCount);

                var newCount = powerupInfo.Value;
                if (oldCount != newCount)
                {
                    PowerUps[powerupInfo.Key] = newCount;
                    OnPowerUpAmountChanged(new PowerUpAmountChangedArgs(powerupInfo.Key, powerupInfo.Value, oldCount));
                }
            }
        }

        private void OnShopItemBought(object sender, ShopItemBoughtArgs e)
        {
            // Purchases without a consumable resource, and counts for other item types, leave the
            // power-ups unchanged.
            var consumableResource = e.Resource as ConsumableResource;
            if (consumableResource == null)
            {
                return;
            }

            var powerupsTypes = new[] {ShopItemType.AddTime, ShopItemType.BonusChar, ShopItemType.Help, ShopItemType.ShowWords};
            foreach (var count in consumableResource.Counts.Where(c => powerupsTypes.Contains(c.Type)).ToArray())
            {
                // GetPowerUpByShopItemType cannot throw here, because the filter above passes only
                // its four mapped types.
                var powerUp = GetPowerUpByShopItemType(count.Type);
                // Paid and bonus amounts are both added: with 2 in stock, Count 3 and BonusCount 1
                // give 6. A change is raised even when the total added is 0.
                int delta = count.BonusCount + count.Count;

                int old = PowerUps[powerUp];
                int newCount = old + delta;
                PowerUps[powerUp] = newCount;

                OnPowerUpAmountChanged(new PowerUpAmountChangedArgs(powerUp, newCount, old));
            }
        }

        private void OnShowWordsRequested(object sender, EventArgs e)
        {
            // Requests only record intent; the count changes when the matching Activated event
            // arrives.
            _pendingRequests.Add(PowerUp.ShowWords);
        }

        private void OnShowWordsActivated(object sender, ShowWordsActivatedArgs e)
        {
            // Here and in the other three activation handlers, the decrease returns early without
            // a matching request, but PowerUpActivated is still raised.
            DecreasePowerUp(PowerUp.ShowWords);
            OnPowerUpActivated(new PowerUpActivatedArgs(PowerUp.ShowWords));
        }

        private void OnBonusCharRequested(object sender, EventArgs e)
        {
            _pendingRequests.Add(PowerUp.BonusChar);
        }

        private void OnBonusCharActivated(object sender, BonusCharActivatedArgs e)
        {
            DecreasePowerUp(PowerUp.BonusChar);
            OnPowerUpActivated(new PowerUpActivatedArgs(PowerUp.BonusChar));
        }

        private void OnTimeIncreaseRequested(object sender, EventArgs e)
        {
            _pendingRequests.Add(PowerUp.AddTime);
        }

        private void OnAddTimeActivated(object sender, TimeIncreasedArgs e)
        {
            DecreasePowerUp(PowerUp.AddTime);
            OnPowerUpActivated(new PowerUpActivatedArgs(PowerUp.AddTime));
        }

        private void OnHelpWordRequested(object sender, EventArgs e)
        {
            _pendingRequests.Add(PowerUp.Help);
        }

        private void OnHelpActivated(object sender, HelpWordArgs e)
        {
            DecreasePowerUp(PowerUp.Help);
            OnPowerUpActivated(new PowerUpActivatedArgs(PowerUp.Help));
        }

        protected virtual void OnPowerUpActivated(PowerUpActivatedArgs e)
        {
            // The local copy keeps a handler removed between the null check and the call from
            // leading to a call on null.
            var handler = PowerUpActivated;
            if (handler != null) handler(this, e);
        }

        private void DecreasePowerUp(PowerUp powerUp)
        {
            // An activation with no recorded request leaves the count and the pending list
            // unchanged and raises no amount change.
            if (!_pendingRequests.Contains(powerUp))
            {
                return;
            }

            // List.Remove drops one matching entry, so each request pays for one activation.
            _pendingRequests.Remove(powerUp);

            int old = PowerUps[powerUp];
            var newCount = --PowerUps[powerUp];
            // The count never goes below 0: from 0 the decrement gives -1, which is reset to 0,
            // and the change event then reports 0 with an old value of 0.
            if (newCount < 0)
            {
                PowerUps[powerUp] = newCount = 0;
            }

            OnPowerUpAmountChanged(new PowerUpAmountChangedArgs(powerUp, newCount, old));
        }

        protected virtual void OnPowerUpAmountChanged(PowerUpAmountChangedArgs e)
        {
            var handler = PowerUpAmountChanged;
            if (handler != null) handler(this, e);
        }

        public void Dispose()
        {
            // Each field is nulled after detaching, so a later Dispose skips it; the round
            // controller field is readonly and stays set.
            if (_timeIncreaseEventHandler != null)
            {
                _timeIncreaseEventHandler.TimeIncreased -= OnAddTimeActivated;
                _timeIncreaseEventHandler = null;
            }

            if (_bonusCharDataProvider != null)
            {
                _bonusCharDataProvider.BonusCharActivated -= OnBonusCharActivated;
                _bonusCharDataProvider = null;
            }

            if (_showOpponentWordProvider != null)
            {
                _showOpponentWordProvider.ShowWordsActivated -= OnShowWordsActivated;
                _showOpponentWordProvider = null;
            }

            if (_helpEventHandler != null)
            {
                _helpEventHandler.HelpWordActivated -= OnHelpActivated;
                _helpEventHandler = null;
            }

            if (_shopOperationService != null)
            {
                _shopOperationService.ShopItemBought -= OnShopItemBought;
                _shopOperationService = null;
            }

            if (_powerupsInfoProvider != null)
            {
                _powerupsInfoProvider.UserBonusesReceived -= OnUserBonusesReceived;
                _powerupsInfoProvider = null;
            }

            if (_gameProcessController != null)
            {
                _gameProcessController.StartingGameRound -= OnStartingGameRound;
                _gameProcessController.GameRoundFinished -= OnGameRoundFinished;
            }
        }
    }
}
