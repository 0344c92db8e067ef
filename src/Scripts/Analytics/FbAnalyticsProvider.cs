/*
 * Implements IAnalyticsProvider by turning each tracking call into a named event sent through
 * FbService, usually as LogAppEvent with a dictionary of string-keyed parameters. Validated store
 * purchases go through LogPurchase instead. Whether analytics is enabled depends on the user's
 * Tester flag. That flag is applied once, when the first user info arrives from the provider, and
 * again on every app launch. Null string arguments become empty strings before they are stored.
 * Some numbers are sent as strings and others as raw values, so the receiving side sees mixed
 * value types across events.
 */
using System.Collections.Generic;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Start;

namespace Assets.Scripts.Analytics
{
    public class FbAnalyticsProvider : IAnalyticsProvider
    {
        /// <summary>
        /// Sink for every event and for the analytics on/off switch; each Track method makes
        /// exactly one call on it, apart from TrackAppLaunch, which makes two.
        /// </summary>
        private readonly FbService _fbService;
        private readonly IAsyncUserInfoProvider _userInfoProvider;

        public FbAnalyticsProvider(FbService fbService, IAsyncUserInfoProvider userInfoProvider)
        {
            _fbService = fbService;
            
            _userInfoProvider = userInfoProvider;
            // Subscribing here means the Tester flag can be applied before any Track call arrives.
            // The handler removes itself, so only the first Received event has any effect.
            _userInfoProvider.Received += OnUserInfoReceived;
        }

        private void OnUserInfoReceived(object sender, UserInfoReceivedArgs e)
        {
            // The handler unsubscribes before acting, which makes it one-shot. Later user-info
            // refreshes do not toggle analytics again; only TrackAppLaunch re-applies the flag
            // after this.
            _userInfoProvider.Received -= OnUserInfoReceived;
            // Testers get analytics disabled: Tester true gives SetAnalyticsEnabled(false), and a
            // regular user gives true.
            _fbService.SetAnalyticsEnabled(!e.UserInfo.Tester);
        }

        public void TrackAppLaunch(UserInfo userInfo)
        {
            // The switch is re-applied from the UserInfo passed in. The launch event therefore
            // follows this user's Tester flag even if the Received event has not fired yet or
            // reported different info.
            _fbService.SetAnalyticsEnabled(!userInfo.Tester);

            var parameters = new Dictionary<string, object>();
            // The level is sent as a string, for example level 7 becomes "7".
            parameters.Add("level", userInfo.Level.ToString());

            _fbService.LogAppEvent("launch", parameters: parameters);
        }

        public void TrackCoinsIncome(string source, int amount)
        {
            var parameters = new Dictionary<string, object>();
            // Mapping null to "" keeps null values out of the parameter dictionary.
            parameters.Add("source", source ?? "");

            // The amount is passed as the event's value argument rather than as a parameter, so
            // totals can be summed per event.
            _fbService.LogAppEvent("coins_income", amount, parameters);
        }

        public void TrackCoinsSpending(ResourceBase resource, bool firstAfterPurchase)
        {
            var parameters = new Dictionary<string, object>();
            // Only arena and tile resources get an identifying key: arenas under "bet" and tiles
            // under "tile". Any other resource type sends just the after-purchase flag. The
            // resource and its Info and Price are dereferenced without checks, so they must be
            // non-null.
            if (resource is ArenaResourceDto)
            {
                parameters.Add("bet", resource.Info.Id ?? "");
            }
            else if (resource is TileResourceDto)
            {
                parameters.Add("tile", resource.Info.Id ?? "");
            }
            // bool.ToString gives "True" or "False". The caller decides whether this is the first
            // spending since a purchase of this currency.
            parameters.Add("item_buyed_after_purchase", firstAfterPurchase.ToString());

            // The event value is the resource's listed price amount, not a count of items, so a
            // tile priced at 300 logs 300.
            _fbService.LogAppEvent("coins_spending", resource.Info.Price.Amount, parameters);
        }

        public void TrackEnteredArenaRulesScreen(string arenaId)
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add("arena", arenaId ?? "");

            _fbService.LogAppEvent("arena_rules_view", parameters: parameters);
        }

        public void TrackEnteredCollectionsScreen()
        {
            _fbService.LogAppEvent("open_tile_shop");
        }

        public void TrackEnteredDisconnectDialog(string source)
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add("disconnected_view", source ?? "");

            _fbService.LogAppEvent("not_enough_coins_view", parameters: parameters);
        }

        public void TrackEnteredFreeCoinsScreen()
        {
            _fbService.LogAppEvent("free_coins_view");
        }

        public void TrackEnteredHelpScreen()
        {
            _fbService.LogAppEvent("help_view");
        }

        public void TrackEnteredInGamePowerUpShop(PowerUp powerUp)
        {
            var parameters = new Dictionary<string, object>();
            // GetPowerUpId is called directly, so powerUp must be non-null.
            parameters.Add("power_up_id", powerUp.GetPowerUpId());

            _fbService.LogAppEvent("not_enough_powerup_view", parameters: parameters);
        }

        public void TrackEnteredLobbyScreen()
        {
            _fbService.LogAppEvent("lobby_view");
        }

        public void TrackEnteredNotEnoughCoinsScreen(string source)
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add("source_window", source ?? "");

            _fbService.LogAppEvent("not_enough_coins_view", parameters: parameters);
        }

        public void TrackEnteredNotEnoughGemsScreen(string source)
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add("source_window", source ?? "");

            _fbService.LogAppEvent("not_enough_gems_view", parameters: parameters);
        }

        public void TrackEnteredProfileScreen()
        {
            _fbService.LogAppEvent("profile_view");
        }

        public void TrackEnteredSettingsScreen()
        {
            _fbService.LogAppEvent("settings_view");
        }

        public void TrackEnteredShopScreen(string source)
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add("source_window", source ?? "");

            _fbService.LogAppEvent("open_shop", parameters: parameters);
        }

        public void TrackEnteredWelcomeScreen()
        {
            _fbService.LogAppEvent("welcome_view");
        }

        public void TrackGameDraw()
        {
            _fbService.LogAppEvent("draw");
        }

        public void TrackGameLost()
        {
            _fbService.LogAppEvent("lose");
        }

        public void TrackGameMatchResult(int place)
        {
            var parameters = new Dictionary<string, object>();
            // The finishing place is sent as a string, for example 2 becomes "2".
            parameters.Add("place", place.ToString());

            _fbService.LogAppEvent("match_result", parameters: parameters);
        }

        public void TrackGameRematch(string arenaId)
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add("arena", arenaId ?? "");

            _fbService.LogAppEvent("rematch", parameters: parameters);
        }

        public void TrackGameRoundResult(int place)
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add("place", place.ToString());

            _fbService.LogAppEvent("raund_result", parameters: parameters);
        }

        public void TrackGameRoundWordGuessed()
        {
            _fbService.LogAppEvent("mainword_solved");
        }

        public void TrackGameStartMatch(string arenaId)
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add("arena", arenaId ?? "");

            _fbService.LogAppEvent("start_match", parameters: parameters);
        }

        public void TrackGameWon()
        {
            _fbService.LogAppEvent("win");
        }

        public void TrackGemsIncome(string source, int amount)
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add("source", source ?? "");

            _fbService.LogAppEvent("gems_income", amount, parameters);
        }

        public void TrackGemsSpending(ResourceBase resource, bool firstAfterPurchase)
        {
            var parameters = new Dictionary<string, object>();
            // The gems counterpart of TrackCoinsSpending. Here tiles and consumable resources are
            // identified; arenas get no key in this branch.
            if (resource is TileResourceDto)
            {
                parameters.Add("tile", resource.Info.Id ?? "");
            }
            else if (resource is ConsumableResource)
            {
                parameters.Add("power_up_set", resource.Info.Id ?? "");
            }
            parameters.Add("item_buyed_after_purchase", firstAfterPurchase.ToString());

            _fbService.LogAppEvent("gems_spending", resource.Info.Price.Amount, parameters);
        }

        public void TrackGuestLogin()
        {
            _fbService.LogAppEvent("guest_login");
        }

        public void TrackFriendsInvited(int amount)
        {
            var parameters = new Dictionary<string, object>();
            // The count is added as an int, not a string, unlike the place and level values
            // elsewhere in this class.
            parameters.Add("amount", amount);

            _fbService.LogAppEvent("friends_invited", parameters: parameters);
        }

        public void TrackLevelUp(int level)
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add("fb_level", level.ToString());

            _fbService.LogAppEvent("level_up", parameters: parameters);
        }

        public void TrackOutOfCoins()
        {
            _fbService.LogAppEvent("out_of_coins");
        }

        public void TrackPowerUpUse(PowerUp powerUp)
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add("power_up_id", powerUp.GetPowerUpId() ?? "");

            _fbService.LogAppEvent("powerup_use", parameters: parameters);
        }

        public void TrackPurchaseCancelled(string productId)
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add("fb_content_id", productId ?? "");

            _fbService.LogAppEvent("purchase_cancel", parameters: parameters);
        }

        public void TrackPurchaseStarted(string productId, UserInfo userInfo, UserStatistic userStatistic)
        {
            // Builds a snapshot of the player's state at the moment checkout starts. userInfo and
            // userStatistic are read without checks and must be non-null. Soft maps to totalCoins
            // and Hard to totalGems.
            var parameters = new Dictionary<string, object>();
            parameters.Add("fb_content_id", productId ?? "");
            parameters.Add("level", userInfo.Level.ToString());
            parameters.Add("intelligence", userStatistic.IntelligenceTotal);
            parameters.Add("totalCoins", userInfo.Soft);
            parameters.Add("totalGems", userInfo.Hard);
            parameters.Add("currentSeries", userStatistic.WinInARowCurrent);

            _fbService.LogAppEvent("fb_mobile_initiated_checkout", parameters: parameters);
        }

        public void TrackPurchaseValidated(string storeId, Purchase purchase)
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add("store", storeId ?? "");
            parameters.Add("transaction_id", purchase.TransactionId ?? "");
            parameters.Add("product_id", purchase.ProductId ?? "");
            // The quantity is fixed at 1, so each validated purchase counts as a single item
            // whatever the product.
            parameters.Add("quantity", 1);
            parameters.Add("item_price_formatted", purchase.ItemPriceFormatted ?? "");

            // The price is converted to float for LogPurchase, and the currency is passed
            // separately. Store, transaction and product details travel as parameters.
            _fbService.LogPurchase((float) purchase.ItemPrice, purchase.Currency, parameters);
        }

        public void TrackRewardedVideoFinished()
        {
            _fbService.LogAppEvent("finish_ads_watch");
        }

        public void TrackRewardedVideoRequested()
        {
            _fbService.LogAppEvent("start_ads_watch");
        }

        public void TrackSocialLoginAccept(string networkId)
        {
            var parameters = new Dictionary<string, object>();
            // The network id goes under the registration-method key. Discard and logout below
            // reuse the same key, so all three events can be grouped by network.
            parameters.Add("fb_registration_method", networkId ?? "");

            _fbService.LogAppEvent("fb_mobile_complete_registration", parameters: parameters);
        }

        public void TrackSocialLoginDiscard(string networkId)
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add("fb_registration_method", networkId ?? "");

            _fbService.LogAppEvent("social_login_discard", parameters: parameters);
        }

        public void TrackSocialLogout(string networkId)
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add("fb_registration_method", networkId ?? "");

            _fbService.LogAppEvent("social_logout", parameters: parameters);
        }

        public void TrackTileChanged(string tileId)
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add("tile", tileId ?? "");

            _fbService.LogAppEvent("change_tile", parameters: parameters);
        }

        public void TrackEnteredQuestsScreen()
        {
            _fbService.LogAppEvent("quests_view");
        }

        public void TrackEnteredAchievementsScreen()
        {
            _fbService.LogAppEvent("achievements_view");
        }

        /// <summary>
        /// The quest action string is the only detail sent; null becomes "".
        /// </summary>
        public void TrackDailyQuestTakeReward(string questAction)
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add("quest_action", questAction ?? "");

            _fbService.LogAppEvent("quest_take_reward", parameters: parameters);
        }
    }
}
