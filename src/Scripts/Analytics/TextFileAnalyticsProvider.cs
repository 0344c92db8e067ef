/*
 * Writes analytics events as text lines to a file named Analytics.txt in Unity's persistent data
 * folder. Each method appends one line: the local time of day as HH:mm:ss.fff, then " - ", the
 * event name and, for most events, its fields in braces. The only shared state is the file path,
 * which is fixed in the constructor. File.AppendAllText opens the file, creates it if it is
 * missing, appends the line and closes the file on each call, so events are written in the order
 * the calls are made.
 */
using System;
using System.IO;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto.Resources;
using UnityEngine;

namespace Assets.Scripts.Analytics
{
	public class TextFileAnalyticsProvider : IAnalyticsProvider
	{
		/// <summary>
		/// Full path of the log file; set once in the constructor and used by every method.
		/// </summary>
		private string _path;

		public TextFileAnalyticsProvider()
		{
			// Application.persistentDataPath differs by platform, so the file location depends on
			// where the app runs.
			_path = Path.Combine(Application.persistentDataPath, "Analytics.txt");
		}

		public void TrackAppLaunch(UserInfo userInfo)
		{
			// Doubled braces in the interpolated strings produce literal braces. For example,
			// level 5, 10 gems and 200 coins gives "12:30:01.042 - launch: { level: 5, gems: 10,
			// coins: 200 }". Lines carry only the time of day, not the date.
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - launch: "+
				$"{{ level: {userInfo.Level}, gems: {userInfo.Hard}, coins: {userInfo.Soft} }}\n");
		}

		public void TrackCoinsIncome(string source, int amount)
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - coins_income: {{ source: {source}, amount: {amount} }}\n");
		}

		/// <summary>
		/// Writes a line only for ArenaResourceDto and TileResourceDto resources. The two lines
		/// differ only in the field name, "bet" or "tile". Any other resource type writes nothing.
		/// </summary>
		public void TrackCoinsSpending(ResourceBase resource, bool firstAfterPurchase)
		{
			// The is-checks run in order, so a resource that matches the first type is logged
			// under "bet".
			if (resource is ArenaResourceDto)
				File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - coins_spending: {{ bet: {resource.Info.Id}, amount: {resource.Info.Price.Amount}, item_buyed_after_purchase: {firstAfterPurchase.ToString()} }}\n");
			else if (resource is TileResourceDto)
				File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - coins_spending: {{ tile: {resource.Info.Id}, amount: {resource.Info.Price.Amount}, item_buyed_after_purchase: {firstAfterPurchase.ToString()} }}\n");
		}

		public void TrackEnteredArenaRulesScreen(string arenaId)
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - arena_rules_view: {{ arena: {arenaId} }}\n");
		}

		public void TrackEnteredCollectionsScreen()
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - open_tile_shop\n");
		}

		public void TrackEnteredDisconnectDialog(string source)
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - disconnected_view: {{ source_window: {source} }}\n");
		}

		public void TrackEnteredFreeCoinsScreen()
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - free_coins_view\n");
		}

		public void TrackEnteredHelpScreen()
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - help_view\n");
		}

		/// <summary>
		/// Logs the id returned by GetPowerUpId, not the PowerUp value itself.
		/// </summary>
		public void TrackEnteredInGamePowerUpShop(PowerUp powerUp)
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - not_enough_powerup_view: {{ power_up_id: {powerUp.GetPowerUpId()} }}\n");			
		}

		public void TrackEnteredLobbyScreen()
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - lobby_view\n");
		}

		public void TrackEnteredNotEnoughCoinsScreen(string source)
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - not_enough_coins_view: {{ source_window: {source} }}\n");
		}

		public void TrackEnteredNotEnoughGemsScreen(string source)
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - not_enough_gems_view: {{ source_window: {source} }}\n");
		}

		public void TrackEnteredProfileScreen()
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - profile_view\n");
		}

		public void TrackEnteredSettingsScreen()
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - settings_view\n");
		}

		public void TrackEnteredShopScreen(string source)
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - open_shop: {{ source_window: {source} }}\n");
		}

		public void TrackEnteredWelcomeScreen()
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - welcome_view\n");
		}

		public void TrackGameDraw()
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - draw\n");
		}
		public void TrackGameLost()
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - lose\n");
		}
		/// <summary>
		/// The place is written as given; no range check is applied.
		/// </summary>
		public void TrackGameMatchResult(int place)
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - match_result: {{ place: {place} }}\n");
		}
		public void TrackGameRematch(string arenaId)
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - rematch: {{ arena: {arenaId} }}\n");
		}
		public void TrackGameRoundResult(int place)
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - raund_result: {{ place: {place} }}\n");
		}
		public void TrackGameRoundWordGuessed()
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - mainword_solved\n");
		}
		public void TrackGameStartMatch(string arenaId)
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - start_match: {{ arena: {arenaId} }}\n");
		}
		public void TrackGameWon()
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - win\n");
		}
		public void TrackGemsIncome(string source, int amount)
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - gems_income: {{ source: {source}, amount: {amount} }}\n");
		}
		/// <summary>
		/// Writes only for TileResourceDto, logged as "tile", and ConsumableResource, logged as
		/// "power_up_set"; other resource types write nothing. The bool is written through its
		/// default formatting, as True or False.
		/// </summary>
		public void TrackGemsSpending(ResourceBase resource, bool firstAfterPurchase)
		{
			if (resource is TileResourceDto)
				File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - gems_spending: {{ tile: {resource.Info.Id}, amount: {resource.Info.Price.Amount}, item_buyed_after_purchase: {firstAfterPurchase} }}\n");
			else if (resource is ConsumableResource)
				File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - gems_spending: {{ power_up_set: {resource.Info.Id}, amount: {resource.Info.Price.Amount}, item_buyed_after_purchase: {firstAfterPurchase} }}\n");
		}
		public void TrackGuestLogin()
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - guest_login\n");
		}
		/// <summary>
		/// The closing "}}}" writes the value and then one brace, for example "{ amount: 3}".
		/// </summary>
		public void TrackFriendsInvited(int amount)
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - friends_invited: {{ amount: {amount}}}\n");
		}
		public void TrackLevelUp(int level)
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - level_up: {{ level: {level} }}\n");
		}
		public void TrackOutOfCoins()
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - out_of_coins\n");
		}
		public void TrackPowerUpUse(PowerUp powerUp)
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - powerup_use: {{ power_up_id: {powerUp.GetPowerUpId()} }}\n");
		}
		public void TrackPurchaseCancelled(string productId)
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - purchase_cancel: {{ sku: {productId} }}\n");
		}
		/// <summary>
		/// Combines values from the user info (level, coins, gems) and the user statistics
		/// (intelligence total, current win streak) into one line.
		/// </summary>
		public void TrackPurchaseStarted(string productId, UserInfo userInfo, UserStatistic userStatistic)
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - purchase_start: {{ sku: {productId}, level: {userInfo.Level}, intelligence: {userStatistic.IntelligenceTotal}, totalCoins: {userInfo.Soft}, totalGems: {userInfo.Hard}, currentSeries: {userStatistic.WinInARowCurrent} }}\n");
		}
		/// <summary>
		/// Every field comes straight from the Purchase object, including both the raw price and
		/// the formatted price.
		/// </summary>
		public void TrackPurchaseValidated(string storeId, Purchase purchase)
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - purchaseEvent: {{ TransactionId: {purchase.TransactionId}, Store: {storeId}, ProductId: {purchase.ProductId}, ItemPrice: {purchase.ItemPrice}, Currency: {purchase.Currency}, ItemPriceFormatted: {purchase.ItemPriceFormatted} }}\n");
		}
		public void TrackRewardedVideoFinished()
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - finish_ads_watch\n");
		}
		public void TrackRewardedVideoRequested()
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - start_ads_watch\n");
		}
		public void TrackSocialLoginAccept(string networkId)
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - social_login_accept: {{ sn: {networkId} }}\n");
		}
		public void TrackSocialLoginDiscard(string networkId)
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - social_login_discard: {{ sn: {networkId} }}\n");
		}
		public void TrackSocialLogout(string networkId)
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - social_logout: {{ sn: {networkId} }}\n");
		}
		public void TrackTileChanged(string tileId)
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - change_tile: {{ tile: {tileId} }}\n");
		}
		public void TrackEnteredQuestsScreen()
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - quests_view\n");
		}
		public void TrackEnteredAchievementsScreen()
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - achievements_view\n");
		}
		public void TrackDailyQuestTakeReward(string questAction)
		{
			File.AppendAllText(_path, $"{DateTime.Now.ToString("HH:mm:ss.fff")} - quest_take_reward: {{ quest_action: {questAction} }}\n");
		}
	}
}
