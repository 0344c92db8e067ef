/*
 * Tracks the player's level, starting at 1. After each login, the level comes from the next user
 * profile received, and CurrentLevelReceived is raised. Level-up batches from the level data
 * provider raise NewLevelReached with the range of levels gained and the summed coin and gem
 * rewards.
 */
using System;
using System.Linq;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Lobby;
using JetBrains.Annotations;

namespace Assets.Scripts.Network
{
    [UsedImplicitly]
    public class LevelUpService : ILevelUpService
    {
        private readonly ILevelInfoDataProvider _levelInfoDataProvider;
        private readonly IAsyncUserInfoProvider _userInfoProvider;
        private readonly ProfileManager _profileManager;

        public LevelUpService(ILevelInfoDataProvider levelInfoDataProvider,
            IAsyncUserInfoProvider userInfoProvider,
            ProfileManager profileManager)
        {
            CurrentLevel = 1;
            _profileManager = profileManager;
            _profileManager.GameUserLoggedIn += OnLogin;
            _levelInfoDataProvider = levelInfoDataProvider;
            _levelInfoDataProvider.LevelUpInfoReceived += OnLevelUpInfoReceived;
            _userInfoProvider = userInfoProvider;
        }

        private void OnLogin(object sender, GameUserIsReadyArgs e)
        {
            // Subscribed on each login and removed again in OnUserInfoReceived, so only the first
            // profile after a login sets the level.
            _userInfoProvider.Received += OnUserInfoReceived;
        }

        private void OnUserInfoReceived(object sender, UserInfoReceivedArgs e)
        {
            _userInfoProvider.Received -= OnUserInfoReceived;
            CurrentLevel = e.UserInfo.Level;
            OnCurrentLevelReceived(EventArgs.Empty);
        }

        private void OnLevelUpInfoReceived(object sender, LevelUpInfoReceivedArgs args)
        {
            if (args.LevelUpDtos.Length == 0)
            {
                return;
            }
            // One batch can span several levels. Steps 3→4 and 4→5 give newLevel 5 and oldLevel 3,
            // so listeners see a single jump. A highest level of 0 ends the handler without
            // raising the event.
            var newLevel = args.LevelUpDtos.Max(d => d.NewLevel);
            if (newLevel == 0)
            {
                return;
            }
            var oldLevel = args.LevelUpDtos.Min(d => d.PrevLevel);
            CurrentLevel = newLevel;
            // Every step's reward must contain a Gems count and a Coins count, because First
            // throws otherwise. Rewards of 10 and 15 gems sum to 25.
            var totalGems = args.LevelUpDtos.Sum(d => d.Reward.Counts.First(c => c.Type == Domain.ShopItemType.Gems).Count);
            var totalCoins = args.LevelUpDtos.Sum(d => d.Reward.Counts.First(c => c.Type == Domain.ShopItemType.Coins).Count);
            OnNewLevelReached(new NewLevelReachedArgs(newLevel, oldLevel, new Domain.Money(totalCoins, totalGems)));
        }

        protected virtual void OnCurrentLevelReceived(EventArgs e)
        {
            var handler = CurrentLevelReceived;
            if (handler != null) handler(this, e);
        }

        protected virtual void OnNewLevelReached(NewLevelReachedArgs e)
        {
            var handler = NewLevelReached;
            if (handler != null) handler(this, e);
        }

        public event EventHandler CurrentLevelReceived;
        public event EventHandler<NewLevelReachedArgs> NewLevelReached;
        public int CurrentLevel { get; private set; }

        /// <summary>
        /// The profile subscription made in OnLogin is removed in OnUserInfoReceived, not here.
        /// </summary>
        public void Dispose()
        {
            _profileManager.GameUserLoggedIn -= OnLogin;
            _levelInfoDataProvider.LevelUpInfoReceived -= OnLevelUpInfoReceived;
        }
    }
}
