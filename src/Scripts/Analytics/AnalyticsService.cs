/*
 * Forwards each analytics event to every registered provider. The event trackers call it from
 * their event handlers, and each Track method passes its arguments unchanged to the provider
 * method of the same name through the Do extension. It keeps no state apart from the provider list
 * and does not filter, batch or reorder events, so a call reaches providers in list order and at
 * once. An exception from one provider stops delivery to the providers after it and reaches the
 * caller.
 */
using System.Collections.Generic;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto.Resources;

namespace Assets.Scripts.Analytics
{
	public class AnalyticsService
	{
		/// <summary>
		/// The list reference is kept as given, so providers the caller adds or removes later
		/// change who receives events. A null list fails only when the first Track call enumerates
		/// it.
		/// </summary>
		private readonly List<IAnalyticsProvider> _providers;

		/// <summary>
		/// An empty list is valid: every Track call then does nothing.
		/// </summary>
		public AnalyticsService(List<IAnalyticsProvider> providers)
		{
			_providers = providers;
		}

		/// <summary>
		/// Sends the user profile with the launch event so providers can attach user properties;
		/// CommonEventTracker calls this once, on the first user info it receives.
		/// </summary>
		public void TrackAppLaunch(UserInfo userInfo)
		{
			_providers.Do(p => p.TrackAppLaunch(userInfo));
		}

		/// <summary>
		/// The network id is a short network tag; CommonEventTracker passes "fb" for Facebook.
		/// </summary>
		public void TrackSocialLoginAccept(string networkId)
		{
			_providers.Do(p => p.TrackSocialLoginAccept(networkId));
		}

		public void TrackSocialLoginDiscard(string networkId)
		{
			_providers.Do(p => p.TrackSocialLoginDiscard(networkId));
		}

		public void TrackSocialLogout(string networkId)
		{
			_providers.Do(p => p.TrackSocialLogout(networkId));
		}

		public void TrackGuestLogin()
		{
			_providers.Do(p => p.TrackGuestLogin());
		}

		public void TrackFriendsInvited(int amount)
		{
			_providers.Do(p => p.TrackFriendsInvited(amount));
		}

		/// <summary>
		/// The source is the screen the player came from, or null when none is known;
		/// BusinessEventTracker works it out from back-button handler ids.
		/// </summary>
		public void TrackEnteredShopScreen(string source)
		{
			_providers.Do(p => p.TrackEnteredShopScreen(source));
		}

		/// <summary>
		/// Called only once both the user profile and the statistics are available, so providers
		/// get a full snapshot taken when the purchase began.
		/// </summary>
		public void TrackPurchaseStarted(string productId, UserInfo userInfo, UserStatistic userStatictic)
		{
			_providers.Do(p => p.TrackPurchaseStarted(productId, userInfo, userStatictic));
		}

		public void TrackPurchaseCancelled(string productId)
		{
			_providers.Do(p => p.TrackPurchaseCancelled(productId));
		}

		/// <summary>
		/// Called only for store-confirmed purchases; cancellations go through
		/// TrackPurchaseCancelled instead.
		/// </summary>
		public void TrackPurchaseValidated(string storeId, Purchase purchase)
		{
			_providers.Do(p => p.TrackPurchaseValidated(storeId, purchase));
		}

		public void TrackRewardedVideoRequested()
		{
			_providers.Do(p => p.TrackRewardedVideoRequested());
		}

		/// <summary>
		/// Fired only when the video played to the end, not when the player skipped it.
		/// </summary>
		public void TrackRewardedVideoFinished()
		{
			_providers.Do(p => p.TrackRewardedVideoFinished());
		}

		public void TrackTileChanged(string tileId)
		{
			_providers.Do(p => p.TrackTileChanged(tileId));
		}

		public void TrackLevelUp(int level)
		{
			_providers.Do(p => p.TrackLevelUp(level));
		}

		public void TrackGameRoundWordGuessed()
		{
			_providers.Do(p => p.TrackGameRoundWordGuessed());
		}

		public void TrackGameDraw()
		{
			_providers.Do(p => p.TrackGameDraw());
		}

		public void TrackGameLost()
		{
			_providers.Do(p => p.TrackGameLost());
		}

		public void TrackGameWon()
		{
			_providers.Do(p => p.TrackGameWon());
		}

		public void TrackDailyQuestTakeReward(string questAction)
		{
			_providers.Do(p => p.TrackDailyQuestTakeReward(questAction));
		}

		/// <summary>
		/// The firstAfterPurchase flag is forwarded unchanged; whether a spend counts as first
		/// after a purchase is decided by the caller.
		/// </summary>
		public void TrackCoinsSpending(ResourceBase resource, bool firstAfterPurchase)
		{
			_providers.Do(p => p.TrackCoinsSpending(resource, firstAfterPurchase));
		}

		public void TrackGemsSpending(ResourceBase resource, bool firstAfterPurchase)
		{
			_providers.Do(p => p.TrackGemsSpending(resource, firstAfterPurchase));
		}

		/// <summary>
		/// The source string and amount are passed as given; nothing here checks the amount for
		/// sign or zero.
		/// </summary>
		public void TrackCoinsIncome(string source, int amount)
		{
			_providers.Do(p => p.TrackCoinsIncome(source, amount));
		}

		public void TrackGemsIncome(string source, int amount)
		{
			_providers.Do(p => p.TrackGemsIncome(source, amount));
		}

		public void TrackPowerUpUse(PowerUp powerUp)
		{
			_providers.Do(p => p.TrackPowerUpUse(powerUp));
		}

		public void TrackOutOfCoins()
		{
			_providers.Do(p => p.TrackOutOfCoins());
		}

		public void TrackEnteredQuestsScreen()
		{
			_providers.Do(p => p.TrackEnteredQuestsScreen());
		}

		public void TrackEnteredAchievementsScreen()
		{
			_providers.Do(p => p.TrackEnteredAchievementsScreen());
		}

		public void TrackEnteredNotEnoughCoinsScreen(string source)
		{
			_providers.Do(p => p.TrackEnteredNotEnoughCoinsScreen(source));
		}

		public void TrackEnteredNotEnoughGemsScreen(string source)
		{
			_providers.Do(p => p.TrackEnteredNotEnoughGemsScreen(source));
		}

		public void TrackEnteredCollectionsScreen()
		{
			_providers.Do(p => p.TrackEnteredCollectionsScreen());
		}

		public void TrackEnteredProfileScreen()
		{
			_providers.Do(p => p.TrackEnteredProfileScreen());
		}

		public void TrackEnteredFreeCoinsScreen()
		{
			_providers.Do(p => p.TrackEnteredFreeCoinsScreen());
		}

		public void TrackEnteredSettingsScreen()
		{
			_providers.Do(p => p.TrackEnteredSettingsScreen());
		}

		public void TrackGameRematch(string arenaId)
		{
			_providers.Do(p => p.TrackGameRematch(arenaId));
		}

		public void TrackGameStartMatch(string arenaId)
		{
			_providers.Do(p => p.TrackGameStartMatch(arenaId));
		}

		/// <summary>
		/// The place value is the player's finishing position, passed through without checking its
		/// range.
		/// </summary>
		public void TrackGameRoundResult(int place)
		{
			_providers.Do(p => p.TrackGameRoundResult(place));
		}

		public void TrackGameMatchResult(int place)
		{
			_providers.Do(p => p.TrackGameMatchResult(place));
		}

		public void TrackEnteredDisconnectDialog(string source)
		{
			_providers.Do(p => p.TrackEnteredDisconnectDialog(source));
		}

		public void TrackEnteredHelpScreen()
		{
			_providers.Do(p => p.TrackEnteredHelpScreen());
		}

		public void TrackEnteredInGamePowerUpShop(PowerUp powerUp)
		{
			_providers.Do(p => p.TrackEnteredInGamePowerUpShop(powerUp));
		}

		public void TrackEnteredWelcomeScreen()
		{
			_providers.Do(p => p.TrackEnteredWelcomeScreen());
		}

		public void TrackEnteredLobbyScreen()
		{
			_providers.Do(p => p.TrackEnteredLobbyScreen());
		}

		public void TrackEnteredArenaRulesScreen(string arenaId)
		{
			_providers.Do(p => p.TrackEnteredArenaRulesScreen(arenaId));
		}
	}
}
