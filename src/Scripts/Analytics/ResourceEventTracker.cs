/*
 * Turns resource events into coin and gem income or spending analytics. Spending comes from shop
 * purchases via either provider and from arena entry at game start. Income comes from match
 * winnings, level-up rewards, confirmed real-money purchases of consumables, the hourly bonus and
 * rewarded-video claims. State is shared through the PlayerPrefs flags "PurchasedSC" and
 * "PurchasedHC". A confirmed purchase sets the flag for each currency it credits, and the next
 * spending of that currency reports the flag and clears it. The rewarded-video bonus is cached
 * from status events and used only when a claim later succeeds.
 */
using System;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Network.DataProviders.PowerupsProviders;
using Assets.Scripts.Quests.Model;
using Assets.Scripts.Quests.Provider;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.Scenes.MainGame;
using Assets.Scripts.Scenes.MainGame.PowerUps;
using Assets.Scripts.Services;
using UnityEngine;

namespace Assets.Scripts.Analytics
{
    public class ResourceEventTracker
    {
        private readonly AnalyticsService _analyticsService;
        private readonly IAuthService _authService;
        private readonly IResourceService _resourceService;

        private readonly IGameCurrencyOperationProvider _gameCurrencyOperationProvider;
        private readonly ITileOperationProvider _tileOperationProvider;
        private readonly IGameController _gameController;
        private readonly IGameStateSyncProvider _gameStateProvider;
        private readonly ILevelUpService _levelUpService;
        private readonly IRealMoneyStoreService _realMoneyStoreService;
        private readonly IHourlyBonusInfoProvider _hourlyBonusInfoProvider;
        private readonly IPlayerVideoStatusProvider _playerVideoStatusProvider;
        private readonly IPowerUpsMonitor _powerUpsMonitor;
        private readonly IMoneyService _moneyService;
        private readonly IQuestsProvider _questsProvider;

        /// <summary>
        /// Same transition guard as ProgressionEventTracker, kept separately here so winnings are
        /// logged once per entry into GameResult.
        /// </summary>
        private ClientGameState? _lastGameState;
        /// <summary>
        /// The bonus from the latest video status, read when a claim result arrives. It can be null
        /// if no status has been received or the status carried none.
        /// </summary>
        private ConsumableResource _rewardedVideoBonus;


        public ResourceEventTracker(
            AnalyticsService analyticsService, 
            IAuthService authService,
            IResourceService resourceService,
            IGameCurrencyOperationProvider gameCurrencyOperationProvider,
            ITileOperationProvider tileOperationProvider,
            IGameController gameController,
            IGameStateSyncProvider gameStateProvider,
            ILevelUpService levelUpService,
            IRealMoneyStoreService realMoneyStoreService,
            IHourlyBonusInfoProvider hourlyBonusInfoProvider,
            IPlayerVideoStatusProvider playerVideoStatusProvider,
            IPowerUpsMonitor powerUpsMonitor,
            IMoneyService moneyService, 
            IQuestsProvider questsProvider)
        {
            _analyticsService = analyticsService;
            _authService = authService;
            _resourceService = resourceService;

            _gameCurrencyOperationProvider = gameCurrencyOperationProvider;
            // Both the currency and tile operation providers feed the same handler, so any shop
            // purchase is classified by its price type alone.
            _gameCurrencyOperationProvider.ShopItemBought += OnShopItemBought;
            
            _tileOperationProvider = tileOperationProvider;
            _tileOperationProvider.ShopItemBought += OnShopItemBought;

            _gameController = gameController;
            _gameController.StartingGame += OnStartingGame;
            
            _gameStateProvider = gameStateProvider;
            _gameStateProvider.GameStateSync += OnGameStateReceived;
            
            _levelUpService = levelUpService;
            _levelUpService.NewLevelReached += OnNewLevelReached;

            _realMoneyStoreService = realMoneyStoreService;
            _realMoneyStoreService.PurchaseValidated += OnPurchaseValidated;

            _hourlyBonusInfoProvider = hourlyBonusInfoProvider;
            _hourlyBonusInfoProvider.BonusClaimReceived += OnHourlyBonusClaimReceived;

            _playerVideoStatusProvider = playerVideoStatusProvider;
            _playerVideoStatusProvider.PlayerVideoStatusReceived += OnPlayerVideoStatusReceived;
            _playerVideoStatusProvider.ClaimRewardResultReceived += OnClaimRewardResultReceived;

            _powerUpsMonitor = powerUpsMonitor;
            _powerUpsMonitor.PowerUpActivated += OnPowerUpActivated;

            _moneyService = moneyService;
            _moneyService.OutOfMoneyThresholdReached += OnOutOfMoneyThresholdReached;

            _questsProvider = questsProvider;
            _questsProvider.DailyQuestRewardTaked += OnDailyQuestRewardTaked;
        }

        private void OnDailyQuestRewardTaked(DailyQuestModel data)
        {
            _analyticsService.TrackDailyQuestTakeReward(data.QuestAction);
        }

        private void OnOutOfMoneyThresholdReached(object sender, EventArgs e)
        {
            _analyticsService.TrackOutOfCoins();
        }

        private void OnShopItemBought(object sender, ShopItemBoughtArgs e)
        {
            // The flag is read before it is reset, so only the first soft spending after a
            // purchase reports true. Swapping the two lines would always report false.
            if (e.Resource.Info.Price.Type == PriceType.Soft)
            {
                _analyticsService.TrackCoinsSpending(e.Resource, PlayerPrefs.GetInt("PurchasedSC", 0) != 0);
                PlayerPrefs.SetInt("PurchasedSC", 0);
            }

            // A separate if rather than else. A price has one type, so at most one branch runs,
            // and other price types log nothing.
            if (e.Resource.Info.Price.Type == PriceType.Hard)
            {
                _analyticsService.TrackGemsSpending(e.Resource, PlayerPrefs.GetInt("PurchasedHC", 0) != 0);
                PlayerPrefs.SetInt("PurchasedHC", 0);
            }
        }

        private void OnStartingGame(object sender, StartingGameArgs e)
        {
            // The arena bet is logged as coin spending on the arena resource, which
            // TrackCoinsSpending tags with "bet". This consumes the soft-currency purchase flag
            // just like a shop purchase.
            var arena = _resourceService.GetResourceById(e.ArenaId);
            _analyticsService.TrackCoinsSpending(arena, PlayerPrefs.GetInt("PurchasedSC", 0) != 0);
            PlayerPrefs.SetInt("PurchasedSC", 0);
        }

        private void OnGameStateReceived(object sender, GameStateReceivedArgs e)
        {
            if (_lastGameState == e.GameState.CurrentState) return;
            switch (e.GameState.CurrentState)
            {
                case ClientGameState.GameResult:
                    var playerMoney = e.GameState.GameResult.GetPlayerPrizeMoney(_authService.Token);
                    // Winnings are logged as income with source "won". Zero or negative totals are
                    // dropped by TrackIncomeFromMoney.
                    TrackIncomeFromMoney("won", playerMoney);
                    break;
            }
            _lastGameState = e.GameState.CurrentState;
        }

        private void OnNewLevelReached(object sender, NewLevelReachedArgs e)
        {
            TrackIncomeFromMoney("level_up", e.Money);
        }

        private void OnPurchaseValidated(object sender, PurchaseValidationEventArgs e)
        {
            // Failed or pending validations are ignored, so only confirmed purchases raise income.
            if (e.Result != PurchaseValidationRusult.PurchaseConfirmed) return;
            var resource = _resourceService.GetResourceById(e.ProductId);
            // The `is` test is false for a null lookup result as well as for non-consumable
            // products, so neither produces income.
            if (resource is ConsumableResource)
            {
                TrackIncomeFromConsumableResource("purchase", (ConsumableResource)resource);
            }
        }

        private void OnHourlyBonusClaimReceived(object sender, BonusClaimReceivedArgs e)
        {
            // A bonus with an empty Counts array is skipped. Otherwise income is taken from the
            // bonus's Price rather than from its counts.
            if (e.Bonus.Bonus.Counts.Length != 0)
            {
                TrackIncomeFromPrice("hourly_bonus", e.Bonus.Bonus.Info.Price);
            }
        }

        private void OnPlayerVideoStatusReceived(object sender, PlayerVideoStatusReceivedArgs e)
        {
            // Overwritten on every status event, so a claim uses the bonus from the most recent
            // status.
            _rewardedVideoBonus = e.Status.Bonus;
        }

        private void OnClaimRewardResultReceived(object sender, ClaimRewardResultReceivedArgs e)
        {
            // Income is logged only when the claim succeeded and a bonus with Info was cached
            // earlier. A claim arriving before any status logs nothing.
            if (e.Result && _rewardedVideoBonus != null && _rewardedVideoBonus.Info != null)
            {
                TrackIncomeFromPrice("ads", _rewardedVideoBonus.Info.Price);
            }
        }

        private void OnPowerUpActivated(object sender, PowerUpActivatedArgs e)
        {
            _analyticsService.TrackPowerUpUse(e.PowerUp);
        }


        private void TrackIncomeFromPrice(string source, Price price)
        {
            // Only Soft and Hard map to currencies; any other price type is ignored.
            switch (price.Type)
            {
                case PriceType.Soft:
                    _analyticsService.TrackCoinsIncome(source, price.Amount);
                    break;
                case PriceType.Hard:
                    _analyticsService.TrackGemsIncome(source, price.Amount);
                    break;
            }
        }

        private void TrackIncomeFromConsumableResource(string source, ConsumableResource consumable)
        {
            if (consumable == null) return;
            // Each count entry is logged separately. A pack with 500 coins and 20 gems gives two
            // income events and sets both purchase flags.
            foreach (var count in consumable.Counts)
            {
                switch (count.Type)
                {
                    case ShopItemType.Gems:
                        _analyticsService.TrackGemsIncome(source, count.Count);
                        // The flag is stored in PlayerPrefs, so it persists until the next gem
                        // spending clears it, including across restarts if PlayerPrefs is saved.
                        PlayerPrefs.SetInt("PurchasedHC", 1);
                        break;
                    case ShopItemType.Coins:
                        _analyticsService.TrackCoinsIncome(source, count.Count);
                        PlayerPrefs.SetInt("PurchasedSC", 1);
                        break;
                }
            }
        }

        private void TrackIncomeFromMoney(string source, Money money)
        {
            if (money == null) return;
            // Only positive totals are logged. Money with TotalSoft 50 and TotalHard 0 yields a
            // single coins event, and a null Money yields none.
            if (money.TotalSoft > 0)
            {
                _analyticsService.TrackCoinsIncome(source, money.TotalSoft);
            }
            if (money.TotalHard > 0)
            {
                _analyticsService.TrackGemsIncome(source, money.TotalHard);
            }
        }
    }
}
