using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes;
using Assets.Scripts.Scenes.Collections;
using Assets.Scripts.Scenes.Shop;
using Assets.Scripts.UI;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // The lobby's jobs as a player runs them from the start: the shop's sections, special offers, collections, free
    // coins, rewarded video and action, the post-game popups and the header's counts.
    [Collection("server")]
    public class LobbyJobsTests
    {
        private readonly StandInServer _server;

        public LobbyJobsTests(StandInServer server)
        {
            _server = server;
        }

        // The lobby's coins and gems buttons open the shop scrolled to their section; the not-enough-money dialog's
        // confirm opens the shop on the section of the missing currency.
        [Fact]
        public void TheShopOpensOnTheCoinsOrGemsSectionAlsoFromTheNotEnoughMoneyDialog()
        {
            var host = StartTests.StartInLobby();
            try
            {
                ScrollRect scroll = (ScrollRect)typeof(ShopController).GetField("_scrollRect", BindingFlags.Instance | BindingFlags.NonPublic)
                    .GetValue(host.SceneContainer.Resolve<ShopController>());
                host.Execute("click _showOnSoftButton");
                StartTests.WaitFor(host, "screen _shopCanvas", 5);
                Assert.Equal(0.56f, scroll.horizontalNormalizedPosition);
                host.Execute("click _shopController/_closeButton");
                StartTests.WaitFor(host, "screen _lobbyCanvas", 5);
                host.Execute("click _showOnHardButton");
                StartTests.WaitFor(host, "screen _shopCanvas", 5);
                Assert.Equal(0f, scroll.horizontalNormalizedPosition);

                host.Execute("click _shopController/_closeButton");
                host.Execute("click _showOnSoftButton");
                // 12 000 coins for 100 gems, with 20 gems.
                host.Execute("call ShopItemSoftView(Clone)#3/_shopButtonView SendBuy");
                StartTests.WaitFor(host, "dialog _notEnoughtMoneyDialog", 5);
                Assert.StartsWith("clicked", host.Execute("click _notEnoughtMoneyDialog/ConfirmButton"));
                StartTests.WaitUntil(host, () => !host.Execute("show").Contains("dialog _notEnoughtMoneyDialog"), 5);
                Assert.Contains("screen _shopCanvas", host.Execute("show"));
                Assert.Equal(0f, scroll.horizontalNormalizedPosition);
            }
            finally
            {
                host.Stop();
            }
        }

        // The lobby's offer button turns to the next offer every 10 s and opens the dialog on the offer it shows; next
        // and previous page through the offers, wrapping around.
        [Fact]
        public void TheOfferButtonRotatesAndTheDialogPagesThroughTheOffers()
        {
            var host = StartTests.StartInLobby();
            try
            {
                string first = Title(StartTests.WaitFor(host, "_specialOfferButtonView/_titleText", 10), "_specialOfferButtonView/_titleText");
                string second = first == "Best Friend" ? "Bank Robbery" : "Best Friend";
                string shown = StartTests.WaitFor(host, "_specialOfferButtonView/_titleText \"" + second + "\"", 13);
                Assert.Contains("_specialOfferButtonView/_durationText", shown);

                Assert.StartsWith("clicked", host.Execute("click _specialOfferButtonView/_button"));
                shown = host.Execute("show");
                Assert.Contains("dialog _specialOfferDialog", shown);
                Assert.Contains("_specialOfferView/_titleText \"" + second + "\"", shown);

                host.Execute("click _buttonNext");
                Assert.Contains("_specialOfferView/_titleText \"" + first + "\"", host.Execute("show"));
                host.Execute("click _buttonPrevious");
                Assert.Contains("_specialOfferView/_titleText \"" + second + "\"", host.Execute("show"));
                host.Execute("click _buttonPrevious");
                shown = host.Execute("show");
                Assert.Contains("_specialOfferView/_titleText \"" + first + "\"", shown);
                Assert.Matches("_priceText \"\\$\\d+\\.\\d\\d\"", shown);
            }
            finally
            {
                host.Stop();
            }
        }

        // Collections: the help opens by itself on the first visit only; a set shows its tiles; the tile the scroll
        // brings under the anchor gets the buy button (its price coloured by whether the coins cover it), and once
        // bought the select button, which makes it the skin.
        [Fact]
        public void ATileOfASetIsBoughtAndSelectedAsTheSkin()
        {
            var host = StartTests.StartInLobby();
            try
            {
                host.Execute("click _collectionButton");
                StartTests.WaitFor(host, "dialog _tilesHelpDialog", 5);
                host.Execute("click _tilesHelpDialog/CloseButton");
                host.Execute("click _closeTileSetButton");
                host.Execute("click _collectionButton");
                string shown = StartTests.WaitFor(host, "screen _tileSetsCanvas", 5);
                Assert.DoesNotContain("dialog _tilesHelpDialog", shown);

                // A tap on the basic set's card.
                host.Execute("call _collectionController SelectSet base");
                shown = StartTests.WaitFor(host, "screen _tilesCanvas", 5);
                Assert.Contains("_scrollSnap/TileResourceView(Clone)/View/_titleText \"White\"", shown);
                Assert.Contains("_scrollSnap/TileResourceView(Clone)#2/View/_titleText \"Black\"", shown);

                // The first page's tile (owned and active) under the anchor: nothing to buy or select.
                host.Execute("call TileActionButtonController OnTriggerEnter2D _scrollSnap/TileResourceView(Clone)/View");
                shown = host.Execute("show");
                Assert.DoesNotContain("_buyButton", shown);
                Assert.DoesNotContain("_selectButton", shown);

                // Scrolled to the second page, the black tile (200 coins) comes under the anchor.
                host.Execute("call _scrollSnap GoToScreen 1");
                host.Execute("call TileActionButtonController OnTriggerEnter2D _scrollSnap/TileResourceView(Clone)#2/View");
                Assert.Contains("button TileActionButtonController/_buyButton \"200\"", host.Execute("show"));
                // The price turns to its not-enough colour while three 300-coin packs leave 100 coins, and back once
                // 1 000 coins are bought with gems.
                var price = EngineRuntime.GetRootGameObjects().SelectMany(r => r.GetComponentsInChildren<TileActionButtonController>(true))
                    .Single().GetComponentsInChildren<PricedButton>(true).Single();
                price.NotEnoughMoney = Color.black;
                var shop = host.SceneContainer.Resolve<IShopOperationService>();
                var resources = host.SceneContainer.Resolve<IResourceService>();
                for (int i = 0; i < 3; i++)
                {
                    shop.Buy(resources.GetResourceById("addtime_pack_1"));
                }
                StartTests.WaitUntil(host, () => price.PriceText.color == Color.black, 10);
                shop.Buy(resources.GetResourceById("coins_pack_1"));
                StartTests.WaitUntil(host, () => price.PriceText.color == price.EnoughMoney, 10);
                host.Execute("call TileActionButtonController OnBuy");
                shown = StartTests.WaitFor(host, "button _selectButton", 5);
                Assert.DoesNotContain("_buyButton", shown);

                host.Execute("call TileActionButtonController Select");
                var storage = host.SceneContainer.Resolve<ISelectedTileStorage>();
                for (int i = 0; i < 20 && storage.SelectedTile.Info.Id != "tile_base_black"; i++)
                {
                    host.Wait(0.25f);
                }
                Assert.Equal("tile_base_black", storage.SelectedTile.Info.Id);
                Assert.DoesNotContain("_selectButton", host.Execute("show"));

                host.Execute("back");
                // From the set list, back to the tiles of the set selected last.
                host.Execute("call _collectionController SelectTiles");
                StartTests.WaitFor(host, "screen _tilesCanvas", 5);
                host.Execute("back");
                host.Execute("click _closeTileSetButton");
                StartTests.WaitFor(host, "_softValueController/_text \"900\"", 5);
            }
            finally
            {
                host.Stop();
            }
        }

        // The lobby, once active, asks the server for level-ups; a 1 -> 2 answer queues the level-up popup, then one
        // new-content popup per tile unlocked at level 2, and the collections button shows their count. (The server
        // is given the experience that several whole games would bring; the app is started again.)
        [Fact]
        public void ALevelUpShowsItsPopupsAndTheNewContentBadge()
        {
            var host = StartTests.StartInLobby();
            try
            {
                string player = host.SceneContainer.Resolve<IAuthService>().Token;
                _server.Admin("exp", "{\"PlayerId\":\"" + player + "\",\"Exp\":100}");
                SceneManager.LoadSceneAsync(0);
                host.RunFrames(1);
                string shown = StartTests.WaitFor(host, "dialog _levelUpDialog", 20);
                Assert.DoesNotContain("dialog _newContentDialog", shown);
                Assert.Contains("_countText \"2\"", shown);
                host.Execute("click _levelUpDialog/ConfirmButton");
                StartTests.WaitFor(host, "dialog _newContentDialog", 5);
                host.Execute("click _newContentDialog/ConfirmButton");
                StartTests.WaitFor(host, "dialog _newContentDialog", 5);
                host.Execute("click _newContentDialog/ConfirmButton");
                StartTests.WaitUntil(host, () => !host.Execute("show").Contains("dialog _"), 5);
                Assert.True(FindObject("CollectionsNewContentView/_newContentObject").activeSelf);

                // From level 2 to 4 at once: the popups come in order, 3 then 4.
                _server.Admin("exp", "{\"PlayerId\":\"" + player + "\",\"Exp\":500}");
                SceneManager.LoadSceneAsync(0);
                host.RunFrames(1);
                StartTests.WaitFor(host, "_levelUpDialog/_levelText \"3\"", 20);
                host.Execute("click _levelUpDialog/ConfirmButton");
                StartTests.WaitFor(host, "_levelUpDialog/_levelText \"4\"", 5);
            }
            finally
            {
                host.Stop();
            }
        }

        // The hourly bonus: ready, it is paid and said so; claimed again, the not-ready dialog counts down to the next.
        // (The claim button is hidden by design; the test calls what it would call.)
        [Fact]
        public void TheHourlyBonusIsPaidOnceThenCountsDown()
        {
            var host = StartTests.StartInLobby();
            try
            {
                host.Execute("call FreeCoinsController GetInfo");
                StartTests.WaitFor(host, "dialog _freeCoinsIsReadyDialog", 5);
                StartTests.WaitFor(host, "_softValueController/_text \"1100\"", 5);
                host.Execute("click _freeCoinsIsReadyDialog/ConfirmButton");

                host.Execute("call FreeCoinsController GetInfo");
                string shown = StartTests.WaitFor(host, "dialog _freeCoinsNotReadyDialog", 5);
                int first = Seconds(shown);
                Assert.InRange(first, 3540, 3600);
                StartTests.WaitUntil(host, () => Seconds(host.Execute("show")) < first, 5);
                Assert.InRange(Seconds(host.Execute("show")), first - 3, first - 1);
                host.Execute("click _freeCoinsNotReadyDialog/CloseButton");
                Assert.DoesNotContain("_freeCoinsNotReadyDialog", host.Execute("show"));
            }
            finally
            {
                host.Stop();
            }
        }

        // A rewarded video watched to its end pays its coins; the follow-us action pays its gems once, opens the page
        // and hides its badge.
        [Fact]
        public void ARewardedVideoAndTheFollowUsActionPayTheirReward()
        {
            var host = StartTests.StartInLobby();
            try
            {
                Assert.StartsWith("clicked", host.Execute("click CoinsForVideoController/_claimButton"));
                StartTests.WaitFor(host, "_softValueController/_text \"1200\"", 10);

                GameObject badge = FindObject("RewardedActionController/_actionObject");
                Assert.True(badge.activeSelf);
                host.Execute("click RewardedActionController/_claimButton");
                StartTests.WaitFor(host, "dialog _followFacebookDialog", 5);
                host.Execute("click _followFacebookDialog/ConfirmButton");
                StartTests.WaitFor(host, "_hardValueController/_text \"25\"", 10);
                Assert.Contains("facebook", EngineRuntime.LastOpenedUrl);
                Assert.False(badge.activeSelf);
            }
            finally
            {
                host.Stop();
            }
        }

        // The free-coins button stays enabled while the server allows more videos (10 on the stand-in); the last one
        // greys it out with an hh:mm:ss countdown to the next.
        [Fact]
        public void TheVideoButtonCountsDownOnceTheVideosAreUsed()
        {
            var host = StartTests.StartInLobby();
            try
            {
                for (int views = 1; views <= 10; views++)
                {
                    string enabled = StartTests.WaitFor(host, "button CoinsForVideoController/_claimButton", 5);
                    Assert.Contains("RewardedVideoButtonView/_text \"Free coins\"", enabled);
                    Assert.StartsWith("clicked", host.Execute("click CoinsForVideoController/_claimButton"));
                    StartTests.WaitFor(host, "_softValueController/_text \"" + (1000 + 200 * views) + "\"", 10);
                }
                string shown = StartTests.WaitFor(host, "RewardedVideoButtonView/_text \"00:0", 5);
                Assert.Matches("RewardedVideoButtonView/_text \"00:0[01]:\\d\\d\"", shown);
                Assert.StartsWith("not clickable", host.Execute("click CoinsForVideoController/_claimButton"));
                string before = Regex.Match(shown, "RewardedVideoButtonView/_text \"([^\"]*)\"").Groups[1].Value;
                StartTests.WaitUntil(host, () => !host.Execute("show").Contains("RewardedVideoButtonView/_text \"" + before + "\""), 5);
            }
            finally
            {
                host.Stop();
            }
        }

        // The header shows the money and the count of a power-up, and follows a power-up pack bought in the shop.
        [Fact]
        public void TheHeaderShowsMoneyAndPowerUpCounts()
        {
            var host = StartTests.StartInLobby();
            try
            {
                string shown = StartTests.WaitFor(host, "_amountText/_text \"3\"", 5);
                Assert.Contains("_softValueController/_text \"1000\"", shown);
                host.Execute("click _showOnSoftButton");
                StartTests.WaitFor(host, "screen _shopCanvas", 5);
                // 3 extra-time power-ups for 300 coins.
                host.Execute("call ShopItemPowerupView(Clone)/_shopButtonView SendBuy");
                host.Execute("click _shopController/_closeButton");
                shown = StartTests.WaitFor(host, "_amountText/_text \"6\"", 10);
                Assert.Contains("_softValueController/_text \"700\"", shown);
            }
            finally
            {
                host.Stop();
            }
        }

        private static string Title(string shown, string path)
        {
            return Regex.Match(shown, Regex.Escape(path) + " \"([^\"]*)\"").Groups[1].Value;
        }

        // The free-coins countdown (mm:ss) in seconds.
        private static int Seconds(string shown)
        {
            Match m = Regex.Match(shown, "_countdownText \"(\\d\\d):(\\d\\d)\"");
            Assert.True(m.Success, shown);
            return int.Parse(m.Groups[1].Value) * 60 + int.Parse(m.Groups[2].Value);
        }

        // A scene object by the end of its path of names (inactive ones too).
        private static GameObject FindObject(string path)
        {
            string[] names = path.Split('/');
            foreach (GameObject root in EngineRuntime.GetRootGameObjects())
            {
                GameObject found = Find(root.transform, names);
                if (found != null)
                {
                    return found;
                }
            }
            throw new ArgumentException("no object " + path);
        }

        private static GameObject Find(Transform node, string[] names)
        {
            Transform up = node;
            int i = names.Length - 1;
            while (i >= 0 && up != null && up.name == names[i])
            {
                up = up.parent;
                i--;
            }
            if (i < 0)
            {
                return node.gameObject;
            }
            for (int c = 0; c < node.childCount; c++)
            {
                GameObject found = Find(node.GetChild(c), names);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
