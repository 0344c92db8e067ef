/*
 * Exercises purchases through the shop screen and through the shop services resolved from the
 * running scene's container. The tests check on-screen balances, which provider starts each
 * purchase, how it finishes, and which requests reached the server. PlayerRequests ties server log
 * lines to this player by the auth token. The process-wide state the tests change, the current
 * culture and the billing store's answer, is put back in finally.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Services;
using Host;
using InAppBilling;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The collection's single server logs requests from every test, hence the filtering by player
    /// token.
    /// </summary>
    [Collection("server")]
    public class ShopTests
    {
        private readonly StandInServer _server;

        public ShopTests(StandInServer server)
        {
            _server = server;
        }

        // The gem packs show the store's prices: on a German phone the views' own placeholder would read "$0,99".
        [Fact]
        public void PacksBoughtInTheShopWithGemsAndCoinsChangeTheMoney()
        {
            var host = new GameHost();
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // Set before Start so the views are created under German formatting, and restored
                // in finally so later tests do not inherit it.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                host.Start();
                // Twenty gems marks the lobby as loaded with the starting balance that the later
                // totals count from.
                StartTests.WaitFor(host, "_hardValueController/_text \"20\"", 30);

                Assert.Equal("clicked _showOnHardButton", host.Execute("click _showOnHardButton"));
                string shop = StartTests.WaitFor(host, "screen _shopCanvas", 5);
                // 1 000 coins for 10 gems; 3 extra-time power-ups for 300 coins; 50 gems for $0.99.
                Assert.Contains("ShopItemSoftView(Clone)/_title \"1 000\"", shop);
                Assert.Contains("ShopItemPowerupView(Clone)/_info2 \"x3\"", shop);
                Assert.Contains("ShopItemHardView(Clone)/_shopButtonView/_realText \"$0.99\"", shop);

                host.Execute("call ShopItemSoftView(Clone)/_shopButtonView SendBuy");
                host.Execute("click _shopController/_closeButton");
                // Buying 1 000 coins for 10 gems takes gems from 20 to 10 and soft to 2000, so
                // soft started at 1000.
                StartTests.WaitFor(host, "_hardValueController/_text \"10\"", 10);
                StartTests.WaitFor(host, "_softValueController/_text \"2000\"", 5);

                host.Execute("click _showOnSoftButton");
                StartTests.WaitFor(host, "screen _shopCanvas", 5);
                host.Execute("call ShopItemPowerupView(Clone)/_shopButtonView SendBuy");
                host.Execute("click _shopController/_closeButton");
                // The power-ups are priced in coins, so 2000 − 300 gives 1700 while the gems stay
                // at 10.
                string lobby = StartTests.WaitFor(host, "_softValueController/_text \"1700\"", 10);
                Assert.Contains("_hardValueController/_text \"10\"", lobby);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                host.Stop();
            }
        }

        // ShopOperationService.Buy: coin, gem and power-up packs priced in soft or hard currency go to the game-currency
        // provider, tiles to the tile provider, items with a real-money price to the real-currency service; what the
        // balance does not cover is refused before any request.
        [Fact]
        public void APurchaseGoesToTheProviderOfItsPriceAndTooLittleMoneyStopsIt()
        {
            var host = new GameHost();
            try
            {
                host.Start();
                StartTests.WaitFor(host, "_hardValueController/_text \"20\"", 30);
                // The first run reloads the scene once: take the services of the scene whose resources have all arrived.
                var container = host.SceneContainer;
                var resources = container.Resolve<IResourceService>();
                // Up to 40 checks a quarter second apart. The container is re-read each time
                // because the reload replaces it, and a resolvable tile_base_black marks the scene
                // whose resources are complete.
                for (int i = 0; i < 40 && resources.GetResourceById("tile_base_black") == null; i++)
                {
                    host.Wait(0.25f);
                    container = host.SceneContainer;
                    resources = container.Resolve<IResourceService>();
                }
                var shop = container.Resolve<IShopOperationService>();
                string player = container.Resolve<IAuthService>().Token;
                var started = new List<string>();
                // Each provider appends the id it starts, in call order, so the list shows both
                // routing and sequence.
                container.Resolve<IGameCurrencyOperationProvider>().StartingBuyOperation += (s, e) => started.Add("currency " + e.Resource.Info.Id);
                container.Resolve<ITileOperationProvider>().StartingBuyOperation += (s, e) => started.Add("tile " + e.Resource.Info.Id);
                container.Resolve<IRealCurrencyOperationService>().StartingBuyOperation += (s, e) => started.Add("real " + e.Resource.Info.Id);
                var finished = new List<string>();
                shop.ShopOperationFinished += (s, e) => finished.Add(e.Resource.Info.Id + " " + e.Result);

                foreach (string id in new[] { "addtime_pack_1", "coins_pack_1", "tile_base_black", "gems_pack_1" })
                {
                    shop.Buy(resources.GetResourceById(id));
                }
                // One finish per Buy. The result of gems_pack_1 is left unasserted here.
                StartTests.WaitUntil(host, () => finished.Count == 4, 10);

                Assert.Equal(new[] { "currency addtime_pack_1", "currency coins_pack_1", "tile tile_base_black", "real gems_pack_1" }, started);
                Assert.Contains("addtime_pack_1 Bought", finished);
                Assert.Contains("coins_pack_1 Bought", finished);
                Assert.Contains("tile_base_black Bought", finished);
                string[] requests = PlayerRequests(player);
                // The space after each path keeps the match to that endpoint rather than a longer
                // path beginning the same way.
                Assert.Contains(requests, r => r.Contains("/shop/buy ") && r.Contains("\"addtime_pack_1\""));
                Assert.Contains(requests, r => r.Contains("/collections/tiles ") && r.Contains("\"tile_base_black\""));
                Assert.DoesNotContain(requests, r => r.Contains("gems_pack_1"));

                // 12 000 coins for 100 gems, with 10 gems left.
                started.Clear();
                // Clearing first makes the empty check cover only this purchase. With 10 gems
                // against a 100-gem price, the refusal shows as the dialog and a Canceled finish.
                shop.Buy(resources.GetResourceById("coins_pack_3"));
                StartTests.WaitFor(host, "text _notEnoughtMoneyDialog/_captionPro \"Not enough gems\"", 5);

                Assert.Empty(started);
                Assert.Equal("coins_pack_3 Canceled", finished.Last());
                Assert.DoesNotContain(PlayerRequests(player), r => r.Contains("coins_pack_3"));
            }
            finally
            {
                host.Stop();
            }
        }

        // A real-money purchase: unpaid by the store, it ends not bought without a checkout; paid, the receipt goes to the
        // server's checkout, and a receipt the server accepts maps to Bought and is credited, one it refuses (the same
        // receipt again) ends not bought and is not credited.
        [Fact]
        public void ARealMoneyPurchaseIsBoughtOnlyWhenPaidAndItsReceiptAccepted()
        {
            var host = new GameHost();
            try
            {
                host.Start();
                StartTests.WaitFor(host, "_hardValueController/_text \"20\"", 30);
                var container = host.SceneContainer;
                var shop = container.Resolve<IShopOperationService>();
                var money = container.Resolve<IMoneyService>();
                string player = container.Resolve<IAuthService>().Token;
                // Index n of validated and of finished is read as the outcome of the n-th Buy.
                var validated = new List<PurchaseValidationRusult>();
                container.Resolve<IRealMoneyStoreService>().PurchaseValidated += (s, e) => validated.Add(e.Result);
                var finished = new List<ShopOperationResult>();
                var bought = new List<string>();
                shop.ShopOperationFinished += (s, e) => finished.Add(e.Result);
                shop.ShopItemBought += (s, e) => bought.Add(e.Resource.Info.Id);
                // 50 gems for $0.99.
                var gems = container.Resolve<IResourceService>().GetResourceById("gems_pack_1");

                shop.Buy(gems);
                StartTests.WaitUntil(host, () => finished.Count == 1, 5);

                Assert.Equal(PurchaseValidationRusult.PurchaseCancelled, validated.Single());
                Assert.NotEqual(ShopOperationResult.Bought, finished[0]);
                Assert.Empty(bought);
                Assert.DoesNotContain(PlayerRequests(player), r => r.Contains("/store/checkout"));

                // A fresh GUID in "N" format makes the receipt new to the long-running server, so
                // the count of two checkouts below belongs to this test alone.
                string receipt = "receipt-" + Guid.NewGuid().ToString("N");
                // Every later Buy is paid with this same receipt, so the third purchase presents
                // one already checked out.
                BillingStore.AnswerPaid("google", receipt);
                shop.Buy(gems);
                StartTests.WaitUntil(host, () => finished.Count == 2, 10);

                Assert.Equal(PurchaseValidationRusult.PurchaseConfirmed, validated[1]);
                Assert.Equal(ShopOperationResult.Bought, finished[1]);
                Assert.Equal(new[] { "gems_pack_1" }, bought);
                // The 20 starting gems plus the pack's 50 gives 70.
                StartTests.WaitUntil(host, () => money.Money.TotalHard == 70, 10);

                shop.Buy(gems);
                StartTests.WaitUntil(host, () => finished.Count == 3, 10);

                Assert.Equal(PurchaseValidationRusult.PurchaseRejected, validated[2]);
                Assert.NotEqual(ShopOperationResult.Bought, finished[2]);
                Assert.Single(bought);
                // There is one checkout per paid Buy: the accepted one and the refused repeat.
                Assert.Equal(2, PlayerRequests(player).Count(r => r.Contains("/store/checkout/google ") && r.Contains(receipt)));
                bool refreshed = false;
                // Subscribing before GetMoney means the refresh is not missed. Waiting for it
                // makes the 70 below the server's balance, showing the refused receipt added
                // nothing.
                money.MoneyChanged += (s, e) => refreshed = true;
                money.GetMoney();
                StartTests.WaitUntil(host, () => refreshed, 5);
                Assert.Equal(70, money.Money.TotalHard);
            }
            finally
            {
                // Restores the unpaid answer that the first purchase here relied on, for later
                // tests.
                BillingStore.AnswerUnpaid();
                host.Stop();
            }
        }

        /// <summary>
        /// Reads the whole log afresh on each call and keeps the lines containing the token.
        /// </summary>
        private string[] PlayerRequests(string player)
        {
            return _server.Log.Split('\n').Where(line => line.Contains(player)).ToArray();
        }

    }
}
