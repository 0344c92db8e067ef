/*
 * Implements IAnalyticsProvider with empty bodies, so code written against the interface can run
 * with analytics switched off entirely. Every call returns at once, and nothing is recorded, sent
 * or cached.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto.Resources;



namespace Assets.Scripts.Analytics
{
	public class AnalyticsProviderMock : IAnalyticsProvider
	{
		/// <summary>
		/// Unlike AmazonAnalyticsProvider, it touches no enabled flag, because there is no
		/// controller behind it.
		/// </summary>
		public void TrackAppLaunch(UserInfo userInfo)
		{
		}

		public void TrackSocialLoginAccept(string networkId) { }

		public void TrackSocialLoginDiscard(string networkId) { }

		public void TrackSocialLogout(string networkId) { }

		public void TrackEnteredShopScreen(string source) { }

		public void TrackPurchaseStarted(string productId, UserInfo userInfo, UserStatistic userStatistic) { }

		public void TrackPurchaseCancelled(string productId) { }

		/// <summary>
		/// Purchases are not recorded here either, so validation flows produce no monetization
		/// event.
		/// </summary>
		public void TrackPurchaseValidated(string storeId, Purchase purchase) { }

		public void TrackRewardedVideoRequested() { }

		public void TrackRewardedVideoFinished() { }

		public void TrackTileChanged(string tileId) { }

		public void TrackLevelUp(int level) { }

		public void TrackGameRoundWordGuessed() { }

		/// <summary>
		/// Spending calls accept any ResourceBase, including null, because the argument is never
		/// read.
		/// </summary>
		public void TrackCoinsSpending(ResourceBase resource, bool firstAfterPurchase) { }

		public void TrackGemsSpending(ResourceBase resource, bool firstAfterPurchase) { }

		public void TrackCoinsIncome(string source, int amount) { }

		public void TrackGemsIncome(string source, int amount) { }

		/// <summary>
		/// The power-up is not mapped to a string id here, so GetPowerUpId is never called.
		/// </summary>
		public void TrackPowerUpUse(PowerUp powerUp) { }

		public void TrackEnteredNotEnoughCoinsScreen(string source) { }

		public void TrackEnteredNotEnoughGemsScreen(string source) { }

		public void TrackEnteredCollectionsScreen() { }

		public void TrackEnteredProfileScreen() { }

		public void TrackEnteredFreeCoinsScreen() { }

		public void TrackEnteredSettingsScreen() { }

		public void TrackGameRematch(string arenaId) { }

		public void TrackGameStartMatch(string arenaId) { }

		public void TrackGameRoundResult(int place) { }

		public void TrackGameMatchResult(int place) { }

		public void TrackGuestLogin() { }

		/// <summary>
		/// Counts and places passed in are ignored, and nothing is validated.
		/// </summary>
		public void TrackFriendsInvited(int amount) { }

		public void TrackGameWon() { }

		public void TrackGameLost() { }

		public void TrackGameDraw() { }

		public void TrackOutOfCoins() { }

		public void TrackEnteredDisconnectDialog(string source) { }

		public void TrackEnteredHelpScreen() { }

		public void TrackEnteredInGamePowerUpShop(PowerUp powerUp) { }

		public void TrackEnteredWelcomeScreen() { }

		public void TrackEnteredLobbyScreen() { }

		public void TrackEnteredArenaRulesScreen(string arenaId) { }

		public void TrackEnteredQuestsScreen() { }
		public void TrackEnteredAchievementsScreen()
		{

		}

		/// <summary>
		/// A new IAnalyticsProvider method needs a matching stub in this class for it to keep
		/// compiling.
		/// </summary>
		public void TrackDailyQuestTakeReward(string questAction) { }
	}
}
