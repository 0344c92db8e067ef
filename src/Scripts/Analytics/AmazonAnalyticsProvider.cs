/*
 * Turns game actions into Mobile Analytics events and hands each one to the
 * AmazonAnalyticsController, which drops it unless analytics are enabled. The constructor
 * subscribes to server time and user info. Each server time update resets the SDK clock
 * correction, and the first user info turns analytics off for testers. TrackAppLaunch sets the
 * same flag from the user info it is given. Most Track methods build one CustomEvent with a fixed
 * name, string attributes and numeric metrics; TrackPurchaseValidated builds a MonetizationEvent
 * instead.
 */
using System;
using Amazon.MobileAnalytics.MobileAnalyticsManager;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Network.DataProviders;
namespace Assets.Scripts.Analytics
{
	public class AmazonAnalyticsProvider : IAnalyticsProvider
	{
		private readonly AmazonAnalyticsController _controller;
		private readonly IServerTimeProvider _serverTimeProvider;
		private readonly IAsyncUserInfoProvider _userInfoProvider;

		public AmazonAnalyticsProvider(AmazonAnalyticsController controller,
			IServerTimeProvider serverTimeProvider,
			IAsyncUserInfoProvider userInfoProvider)
		{
			_controller = controller;
			_serverTimeProvider = serverTimeProvider;
			// Stays subscribed for the provider's lifetime, so every later server time recomputes
			// the correction.
			_serverTimeProvider.ServerTimeReceived += OnServerTimeReceived;
			_userInfoProvider = userInfoProvider;
			// Until this event or TrackAppLaunch arrives, the controller's flag stays false and
			// events are discarded.
			_userInfoProvider.Received += OnUserInfoReceived;
		}

		private void OnUserInfoReceived(object sender, UserInfoReceivedArgs e)
		{
			// Unsubscribes itself so only the first user info sets the flag. After this, only
			// TrackAppLaunch changes it from this class.
			_userInfoProvider.Received -= OnUserInfoReceived;
			// Testers get analytics disabled, and everyone else gets them enabled.
			_controller.SetAnalyticsEnabled(!e.UserInfo.Tester);
		}

		private void OnServerTimeReceived(object sender, ServerTimeReceivedArgs e)
		{
			// Server time minus device time. If the server reports 12:00:05 UTC while the device
			// reads 12:00:00, the correction is +5 seconds; a device running ahead gives a
			// negative span.
			var clockCorrection = e.Time.CurrentUtcTime - DateTime.UtcNow;
			_controller.SetClockCorrection(clockCorrection);
		}

		public void TrackAppLaunch(UserInfo userInfo)
		{
			// Sets the flag before recording, so the launch event itself is dropped for testers
			// and sent for others.
			_controller.SetAnalyticsEnabled(!userInfo.Tester);
			// Each call builds a new event; nothing is reused between calls.
			var evt = new CustomEvent("launch");
			// Attributes are strings, so the level is converted. Currencies go in as metrics: hard
			// currency as gems, soft as coins.
			evt.AddAttribute("level", userInfo.Level.ToString());
			evt.AddMetric("gems", userInfo.Hard);
			evt.AddMetric("coins", userInfo.Soft);
			_controller.RecordEvent(evt);
		}

		public void TrackCoinsIncome(string source, int amount)
		{
			var evt = new CustomEvent("coins_income");
			evt.AddAttribute("source", source);
			// Income events record the source as an attribute and the amount as a metric; gems
			// income uses the same shape.
			evt.AddMetric("amount", amount);
			_controller.RecordEvent(evt);
		}

		public void TrackCoinsSpending(ResourceBase resource, bool firstAfterPurchase)
		{
			var evt = new CustomEvent("coins_spending");

			// The attribute key depends on the resource's runtime type. Arena resources are logged
			// as a bet and tiles as a tile; any other type gets no id attribute, only the flag and
			// amount.
			if (resource is ArenaResourceDto)
			{
				evt.AddAttribute("bet", resource.Info.Id);
			}
			else if (resource is TileResourceDto)
			{
				evt.AddAttribute("tile", resource.Info.Id);
			}

			// bool.ToString gives "True" or "False".
			evt.AddAttribute("item_buyed_after_purchase", firstAfterPurchase.ToString());
			// The amount is the resource's price from Info.Price, not a value passed in by the
			// caller.
			evt.AddMetric("amount", resource.Info.Price.Amount);
			_controller.RecordEvent(evt);
		}

		public void TrackEnteredCollectionsScreen()
		{
			var evt = new CustomEvent("open_tile_shop");
			_controller.RecordEvent(evt);
		}

		public void TrackEnteredFreeCoinsScreen()
		{
			var evt = new CustomEvent("free_coins_view");
			_controller.RecordEvent(evt);
		}

		public void TrackEnteredNotEnoughCoinsScreen(string source)
		{
			var evt = new CustomEvent("not_enough_coins_view");
			evt.AddAttribute("source_window", source);
			_controller.RecordEvent(evt);
		}

		public void TrackEnteredNotEnoughGemsScreen(string source)
		{
			var evt = new CustomEvent("not_enough_gems_view");
			evt.AddAttribute("source_window", source);
			_controller.RecordEvent(evt);
		}

		public void TrackEnteredProfileScreen()
		{
			var evt = new CustomEvent("profile_view");
			_controller.RecordEvent(evt);
		}

		public void TrackEnteredSettingsScreen()
		{
			var evt = new CustomEvent("settings_view");
			_controller.RecordEvent(evt);
		}

		public void TrackEnteredShopScreen(string source)
		{
			var evt = new CustomEvent("open_shop");
			evt.AddAttribute("source_window", source);
			_controller.RecordEvent(evt);
		}

		public void TrackGameMatchResult(int place)
		{
			var evt = new CustomEvent("match_result");
			// AnalyticsExtensions.GetPlayerPlace produces 1 to 4, or 0 when the player is absent,
			// and the place is sent as a string attribute rather than a metric.
			evt.AddAttribute("place", place.ToString());
			_controller.RecordEvent(evt);
		}

		public void TrackGameRematch(string arenaId)
		{
			var evt = new CustomEvent("rematch");
			evt.AddAttribute("arena", arenaId);
			_controller.RecordEvent(evt);
		}

		public void TrackGameRoundResult(int place)
		{
			// Round and match results share the place attribute but use separate event names.
			var evt = new CustomEvent("raund_result");
			evt.AddAttribute("place", place.ToString());
			_controller.RecordEvent(evt);
		}

		public void TrackGameRoundWordGuessed()
		{
			var evt = new CustomEvent("mainword_solved");
			_controller.RecordEvent(evt);
		}

		public void TrackGameStartMatch(string arenaId)
		{
			var evt = new CustomEvent("start_match");
			evt.AddAttribute("arena", arenaId);
			_controller.RecordEvent(evt);
		}

		public void TrackGemsIncome(string source, int amount)
		{
			var evt = new CustomEvent("gems_income");
			evt.AddAttribute("source", source);
			evt.AddMetric("amount", amount);
			_controller.RecordEvent(evt);
		}

		public void TrackGemsSpending(ResourceBase resource, bool firstAfterPurchase)
		{
			var evt = new CustomEvent("gems_spending");

			// Follows the same pattern as coins spending, but the matched types differ. Tiles log
			// a tile id, consumables log a power-up set id, and other types log only the flag and
			// amount.
			if (resource is TileResourceDto)
			{
				evt.AddAttribute("tile", resource.Info.Id);
			}
			else if (resource is ConsumableResource)
			{
				evt.AddAttribute("power_up_set", resource.Info.Id);
			}

			evt.AddAttribute("item_buyed_after_purchase", firstAfterPurchase.ToString());
			evt.AddMetric("amount", resource.Info.Price.Amount);
			_controller.RecordEvent(evt);
		}

		public void TrackLevelUp(int level)
		{
			var evt = new CustomEvent("level_up");
			evt.AddAttribute("level", level.ToString());
			_controller.RecordEvent(evt);
		}

		public void TrackPowerUpUse(PowerUp powerUp)
		{
			var evt = new CustomEvent("powerup_use");
			// GetPowerUpId maps the enum to a short string; an unmapped value yields an empty
			// attribute.
			evt.AddAttribute("power_up_id", powerUp.GetPowerUpId());
			_controller.RecordEvent(evt);
		}

		public void TrackPurchaseCancelled(string productId)
		{
			var evt = new CustomEvent("purchase_cancel");
			evt.AddAttribute("sku", productId);
			_controller.RecordEvent(evt);
		}

		public void TrackPurchaseStarted(string productId, UserInfo userInfo, UserStatistic userStatistic)
		{
			var evt = new CustomEvent("purchase_start");
			evt.AddAttribute("sku", productId);
			// Records the player's level, both currency balances and two statistics as they stand
			// when the purchase begins.
			evt.AddAttribute("level", userInfo.Level.ToString());
			evt.AddMetric("totalCoins", userInfo.Soft);
			evt.AddMetric("totalGems", userInfo.Hard);
			evt.AddMetric("intelligence", userStatistic.IntelligenceTotal);
			evt.AddMetric("currentSeries", userStatistic.WinInARowCurrent);
			_controller.RecordEvent(evt);
		}

		public void TrackPurchaseValidated(string storeId, Domain.Purchase purchase)
		{
			// Goes through the same RecordEvent, so it is also subject to the enabled flag.
			// Quantity is fixed at one per validated purchase, and the price is cast to double.
			var evt = new MonetizationEvent
			{
				Store = storeId,
				TransactionId = purchase.TransactionId,
				ProductId = purchase.ProductId,
				Quantity = 1,
				ItemPrice = (double)purchase.ItemPrice,
				Currency = purchase.Currency,
				ItemPriceFormatted = purchase.ItemPriceFormatted
			};

			_controller.RecordEvent(evt);
		}

		public void TrackRewardedVideoFinished()
		{
			var evt = new CustomEvent("finish_ads_watch");
			_controller.RecordEvent(evt);
		}

		public void TrackRewardedVideoRequested()
		{
			var evt = new CustomEvent("start_ads_watch");
			_controller.RecordEvent(evt);
		}

		public void TrackSocialLoginAccept(string networkId)
		{
			var evt = new CustomEvent("social_login_accept");
			// sn carries the social network id; accept, discard and logout share this key.
			evt.AddAttribute("sn", networkId);
			_controller.RecordEvent(evt);
		}

		public void TrackSocialLoginDiscard(string networkId)
		{
			var evt = new CustomEvent("social_login_discard");
			evt.AddAttribute("sn", networkId);
			_controller.RecordEvent(evt);
		}

		public void TrackSocialLogout(string networkId)
		{
			var evt = new CustomEvent("social_logout");
			evt.AddAttribute("sn", networkId);
			_controller.RecordEvent(evt);
		}

		public void TrackTileChanged(string tileId)
		{
			var evt = new CustomEvent("change_tile");
			evt.AddAttribute("tile", tileId);
			_controller.RecordEvent(evt);
		}

		public void TrackGuestLogin()
		{
			var evt = new CustomEvent("guest_login");
			_controller.RecordEvent(evt);
		}

		public void TrackFriendsInvited(int amount)
		{
			var evt = new CustomEvent("friends_invited");
			// Only a count is sent, with no ids of the invited friends.
			evt.AddMetric("amount", amount);
			_controller.RecordEvent(evt);
		}

		public void TrackGameWon()
		{
			var evt = new CustomEvent("win");
			_controller.RecordEvent(evt);
		}

		public void TrackGameLost()
		{
			var evt = new CustomEvent("lose");
			_controller.RecordEvent(evt);
		}

		public void TrackGameDraw()
		{
			var evt = new CustomEvent("draw");
			_controller.RecordEvent(evt);
		}

		public void TrackOutOfCoins()
		{
			var evt = new CustomEvent("out_of_coins");
			_controller.RecordEvent(evt);
		}

		public void TrackEnteredDisconnectDialog(string source)
		{
			var evt = new CustomEvent("disconnected_view");
			evt.AddAttribute("source_window", source);
			_controller.RecordEvent(evt);
		}

		public void TrackEnteredHelpScreen()
		{
			var evt = new CustomEvent("help_view");
			_controller.RecordEvent(evt);
		}

		public void TrackEnteredInGamePowerUpShop(PowerUp powerUp)
		{
			var evt = new CustomEvent("not_enough_powerup_view");
			evt.AddAttribute("power_up_id", powerUp.GetPowerUpId());
			_controller.RecordEvent(evt);
		}

		public void TrackEnteredWelcomeScreen()
		{
			var evt = new CustomEvent("welcome_view");
			_controller.RecordEvent(evt);
		}

		public void TrackEnteredLobbyScreen()
		{
			var evt = new CustomEvent("lobby_view");
			_controller.RecordEvent(evt);
		}

		public void TrackEnteredArenaRulesScreen(string arenaId)
		{
			var evt = new CustomEvent("arena_rules_view");
			evt.AddAttribute("arena", arenaId);
			_controller.RecordEvent(evt);
		}

		public void TrackEnteredQuestsScreen()
		{
			var evt = new CustomEvent("quests_view");
			_controller.RecordEvent(evt);
		}

		public void TrackEnteredAchievementsScreen()
		{
			var evt = new CustomEvent("achievements_view");
			_controller.RecordEvent(evt);
		}

		public void TrackDailyQuestTakeReward(string questAction)
		{
			var evt = new CustomEvent("quest_take_reward");
			// The quest action string is forwarded unchanged as the attribute.
			evt.AddAttribute("quest_action", questAction);
			_controller.RecordEvent(evt);
		}
	}
}
