/*
 * Declares one tracking call per analytics event: app launch, social and guest login, shop and
 * purchase flow, rewarded videos, currency income and spending, power-up use, screen entries and
 * game results. Every method returns void, so no result flows back to callers. String parameters
 * name sources, products, stores, arenas, networks or ids, and int parameters carry amounts,
 * levels or places.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto;
using Assets.Scripts.Domain.Dto.Resources;

namespace Assets.Scripts.Analytics
{
    public interface IAnalyticsProvider
    {
        void TrackAppLaunch(UserInfo userInfo);
        void TrackSocialLoginAccept(string networkId);
        void TrackSocialLoginDiscard(string networkId);
        void TrackSocialLogout(string networkId);
        void TrackGuestLogin();
        void TrackFriendsInvited(int amount);
        void TrackEnteredShopScreen(string source);
        void TrackPurchaseStarted(string productId, UserInfo userInfo, UserStatistic userStatistic);
        void TrackPurchaseCancelled(string productId);
        /// <summary>
        /// Validation is tracked with a store id and the Purchase, while start and cancel take only
        /// a product id.
        /// </summary>
        void TrackPurchaseValidated(string storeId, Purchase purchase);
        void TrackRewardedVideoRequested();
        void TrackRewardedVideoFinished();
        void TrackTileChanged(string tileId);
        void TrackLevelUp(int level);
        void TrackGameRoundWordGuessed();
        void TrackGameWon();
        void TrackGameLost();
        void TrackGameDraw();
        void TrackDailyQuestTakeReward(string id);
        /// <summary>
        /// The flag marks spending that is the first after a purchase; gems spending takes the same
        /// pair.
        /// </summary>
        void TrackCoinsSpending(ResourceBase resource, bool firstAfterPurchase);
        void TrackGemsSpending(ResourceBase resource, bool firstAfterPurchase);
        void TrackCoinsIncome(string source, int amount);
        void TrackGemsIncome(string source, int amount);
        void TrackPowerUpUse(Assets.Scripts.Domain.PowerUp powerUp);
        void TrackOutOfCoins();
        void TrackEnteredQuestsScreen();
        void TrackEnteredAchievementsScreen();
        void TrackEnteredNotEnoughCoinsScreen(string source);
        void TrackEnteredNotEnoughGemsScreen(string source);
        void TrackEnteredCollectionsScreen();
        void TrackEnteredProfileScreen();
        void TrackEnteredFreeCoinsScreen();
        void TrackEnteredSettingsScreen();
        void TrackEnteredDisconnectDialog(string source);
        void TrackEnteredHelpScreen();
        void TrackEnteredInGamePowerUpShop(PowerUp powerUp);
        void TrackEnteredWelcomeScreen();
        void TrackEnteredLobbyScreen();
        void TrackEnteredArenaRulesScreen(string arenaId);
        void TrackGameRematch(string arenaId);
        void TrackGameStartMatch(string arenaId);
        /// <summary>
        /// Places arrive as a plain int, unlike GameResultRank, where None is zero and Place1 to
        /// Place3 are one to three.
        /// </summary>
        void TrackGameRoundResult(int place);
        void TrackGameMatchResult(int place);
    }
}
