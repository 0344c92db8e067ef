using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Amazon.MobileAnalytics.MobileAnalyticsManager;
using Assets.Scripts.Domain;
using Assets.Scripts.Network;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes;
using Assets.Scripts.Scenes.Lobby;
using Assets.Scripts.Scenes.LongOperation;
using Assets.Scripts.Scenes.MainGame;
using Assets.Scripts.Scenes.Maintenance;
using GooglePlayGames;
using Host;
using InAppBilling;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

namespace Tests
{
    /// <summary>
    /// The background services from the app's own start: the game socket's heartbeat and its closing, the loading
    /// overlay, a lost server, restores after a restart, the reload on resume, the maintenance monitor, the back
    /// button, the preloader, pushes, analytics, the remote log and the Google achievements.
    /// </summary>
    [Collection("server")]
    public class BackgroundTests
    {
        private const string Lobby = "screen _lobbyCanvas";

        private readonly StandInServer _server;

        public BackgroundTests(StandInServer server)
        {
            _server = server;
        }

        // A player who is no tester: analytics record the launch; a paid gems pack records its start, the monetization
        // event and AppsFlyer's af_purchase; a game's start records start_match and the bet spent. Power-up packs
        // bought mid-game that leave too few coins for any arena set the out_of_money push tag (and out_of_coins);
        // coins bought with gems delete the tag.
        [Fact]
        public void ANonTesterRecordsAnalyticsAttributionAndTheOutOfMoneyPushTag()
        {
            var host = new GameHost();
            try
            {
                _server.Admin("profile", "{\"Tester\":false}");
                MobileAnalyticsManager.RecordedEvents.Clear();
                AppsFlyer.TrackedEvents.Clear();
                OneSignal.Tags.Remove("out_of_money");
                StartInLobby(host);
                var shop = host.SceneContainer.Resolve<IShopOperationService>();
                var resources = host.SceneContainer.Resolve<IResourceService>();
                int finished = 0;
                shop.ShopOperationFinished += (s, e) => finished++;
                Func<string> recorded = () => string.Join("\n", MobileAnalyticsManager.RecordedEvents.Select(e => e.ToString()));
                Assert.Contains("launch {level=1, gems=20, coins=1000}", recorded());

                BillingStore.AnswerPaid("google", "receipt-" + Guid.NewGuid().ToString("N"));
                shop.Buy(resources.GetResourceById("gems_pack_1"));
                StartTests.WaitUntil(host, () => finished == 1 && recorded().Contains("purchase_start {sku=gems_pack_1"), 10);
                Assert.Contains("monetization_purchase {store=google", recorded());
                Assert.Equal("af_purchase", AppsFlyer.TrackedEvents.Single().EventName);
                Assert.Equal("1", AppsFlyer.TrackedEvents.Single().Values["af_quantity"]);

                host.Execute("click CarouselPlayButton/_button");
                StartTests.WaitFor(host, "screen _gameCanvas", 20);
                Assert.Contains("start_match {arena=minsk}", recorded());
                Assert.Contains("coins_spending {bet=minsk, item_buyed_after_purchase=False, amount=100}", recorded());

                // 900 coins after the bet; three packs of 300 leave none.
                for (int i = 2; i <= 4; i++)
                {
                    shop.Buy(resources.GetResourceById("addtime_pack_1"));
                    StartTests.WaitUntil(host, () => finished == i, 10);
                }
                StartTests.WaitUntil(host, () => OneSignal.Tags.GetValueOrDefault("out_of_money") == "true", 10);
                Assert.Contains("out_of_coins", recorded());
                shop.Buy(resources.GetResourceById("coins_pack_1"));
                StartTests.WaitUntil(host, () => !OneSignal.Tags.ContainsKey("out_of_money"), 10);
            }
            finally
            {
                _server.Admin("profile", "{\"Tester\":true}");
                BillingStore.AnswerUnpaid();
                host.Stop();
            }
        }

        // The remote log ships the app's log lines with the player's id only once a profile enables it (the flag is
        // read from every profile, so a refreshed one turns the shipping on).
        [Fact]
        public void TheLogIsShippedRemotelyOnceTheProfileEnablesIt()
        {
            var host = new GameHost();
            try
            {
                string player = StartInLobby(host);
                Debug.Log("not shipped " + player);
                _server.Admin("profile", "{\"LogEnabled\":true}");
                var money = host.SceneContainer.Resolve<IMoneyService>();
                bool refreshed = false;
                money.MoneyChanged += (s, e) => refreshed = true;
                money.GetMoney();
                StartTests.WaitUntil(host, () => refreshed, 5);
                Debug.Log("shipped " + player);
                StartTests.WaitUntil(host, () => Regex.IsMatch(_server.Log, "remote log /logs-01.loggly.com/inputs/[^ ]+/GWM/Unity3D: LEVEL=Log \\| Message=shipped " + player + " .*PlayerId=" + player), 10);
                Assert.DoesNotContain("not shipped " + player, _server.Log);
            }
            finally
            {
                _server.Admin("profile", "{\"LogEnabled\":false}");
                host.Stop();
            }
        }

        // The loading overlay covers the start and the login and is gone in the lobby; an open game socket beats every
        // PingIntervalSec and closes on a pause, which shows the overlay; the resume reloads the app back to the lobby.
        [Fact]
        public void TheGameSocketBeatsWhileOpenAndClosesOnPauseWhoseResumeReloads()
        {
            var host = new GameHost();
            var beats = new List<string>();
            Application.LogCallback onLog = (text, trace, type) =>
            {
                if (text.Contains("event = HeartBeat"))
                {
                    beats.Add(text);
                }
            };
            try
            {
                host.Start();
                DiContainer first = host.SceneContainer;
                host.RunFrames(3);
                Assert.Contains("dialog _loadingDialog", host.Execute("show"));
                StartTests.WaitUntil(host, () => host.SceneContainer != first && !string.IsNullOrEmpty(host.SceneContainer.Resolve<IAuthService>().Token)
                    && !host.Execute("show").Contains("_loadingDialog"), 30);
                string player = host.SceneContainer.Resolve<IAuthService>().Token;
                Application.logMessageReceived += onLog;
                var statuses = new List<ConnectionStatusCode>();
                host.SceneContainer.Resolve<IGameEventDispatcher>().ConnectionStatusChanged += (s, e) => statuses.Add(e.StatusCode);

                host.SceneContainer.Resolve<IConnectionManager>().GetConnection();
                StartTests.WaitUntil(host, () => beats.Count == 1, 15);
                Assert.Equal(ConnectionStatusCode.SessionStarted, statuses.Last());
                DiContainer before = host.SceneContainer;
                host.Execute("pause true");
                Assert.Contains("dialog _loadingDialog", host.Execute("show"));
                StartTests.WaitUntil(host, () => SocketsClosed(player) == 1, 5);
                Assert.Equal(ConnectionStatusCode.Disconnect, statuses.Last());

                host.Execute("pause false");
                Assert.NotSame(before, host.SceneContainer);
                StartTests.WaitFor(host, "_nameText \"Guest", 30);
            }
            finally
            {
                Application.logMessageReceived -= onLog;
                host.Stop();
            }
        }

        // The game socket breaks off when the server stops: the error dialog shows, and its restart rebuilds the scene,
        // which logs in again once a server is back.
        [Fact]
        public void AStoppedServerShowsTheErrorDialogWhoseRestartRebuildsTheScene()
        {
            var host = new GameHost();
            var own = new StandInServer();
            try
            {
                StartInLobby(host);
                bool lost = false;
                host.SceneContainer.Resolve<ConnectionLostHandler>().ConnectionLost += (s, e) => lost = true;
                host.SceneContainer.Resolve<IConnectionManager>().GetConnection();
                StartTests.WaitUntil(host, () => own.Log.Contains("socket open"), 10);

                own.Dispose();
                own = null;
                Environment.SetEnvironmentVariable("GAME_STANDIN_URL", _server.Url);
                StartTests.WaitFor(host, "dialog _commonErrorDialog", 10);
                Assert.True(lost, "ConnectionLost was not raised");

                DiContainer before = host.SceneContainer;
                host.Execute("click _commonErrorDialog/ConfirmButton");
                StartTests.WaitUntil(host, () => host.SceneContainer != before, 5);
                Assert.DoesNotContain("_commonErrorDialog", StartTests.WaitFor(host, "_nameText \"Guest", 30));
            }
            finally
            {
                own?.Dispose();
                Environment.SetEnvironmentVariable("GAME_STANDIN_URL", _server.Url);
                host.Stop();
            }
        }

        // The monitor's check (at the start and every 600 s; started again here) shows the coming-maintenance notice,
        // then the maintenance in progress, and for a client older than the server's version the update dialog whose
        // button opens the store page.
        [Fact]
        public void TheMaintenanceMonitorShowsTheComingAndRunningMaintenanceAndTheForcedUpdate()
        {
            var host = new GameHost();
            try
            {
                StartInLobby(host);
                var monitor = host.SceneContainer.Resolve<MaintenanceMonitor>();

                _server.Admin("maintenance", "{\"StartInSec\":120}");
                monitor.StartMonitoring();
                StartTests.WaitFor(host, "dialog MaintenanceNotificationDialogView", 5);
                Assert.True(monitor.IsMaintenanceCommingSoon);

                _server.Admin("maintenance", "{\"StartInSec\":0}");
                monitor.StartMonitoring();
                string shown = StartTests.WaitFor(host, "dialog MaintenanceIsInProgressDialogView", 5);
                Assert.DoesNotContain("dialog MaintenanceNotificationDialogView", shown);
                Assert.True(monitor.IsMaintenanceInProgress);

                _server.Admin("maintenance", "{\"MaintenanceStart\":null,\"Version\":\"2.0\"}");
                monitor.StartMonitoring();
                StartTests.WaitFor(host, "dialog ShouldBeUpdatedDialog", 5);
                Assert.True(monitor.IsClientDeprecated);
                host.Execute("click ShouldBeUpdatedDialog/ConfirmButton");
                Assert.Contains("play.google.com/store/apps", EngineRuntime.LastOpenedUrl);
            }
            finally
            {
                _server.Admin("maintenance", "{\"MaintenanceStart\":null,\"Version\":\"0.0\"}");
                host.Stop();
            }
        }

        // The back button closes the top dialog first, leaves the shop, the leaderboards and the quests for the lobby,
        // and in the lobby asks to exit; the preloader shows for a long operation until it is finished, and for the next
        // one until its close button cancels it.
        [Fact]
        public void TheBackButtonLeavesEachScreenAndThePreloaderCoversALongOperation()
        {
            var host = new GameHost();
            try
            {
                StartInLobby(host);
                if (host.Execute("show").Contains("dialog _firstTutorialDialog"))
                {
                    host.Execute("back");
                    Assert.DoesNotContain("_firstTutorialDialog", host.Execute("show"));
                }
                foreach (var (button, screen) in new[]
                {
                    ("_showOnSoftButton", "screen _shopCanvas"), ("_leaderboardsButton", "screen _leaderboardsCanvas"),
                    ("_lobbyCanvas/_openButton", "screen _canvasQuests"), ("_playWithFriendsButton", "dialog _playWithFriendsDialog")
                })
                {
                    host.Execute("click " + button);
                    StartTests.WaitFor(host, screen, 5);
                    host.Execute("back");
                    StartTests.WaitUntil(host, () => !host.Execute("show").Contains(screen), 5);
                    Assert.StartsWith(Lobby, host.Execute("show"));
                }
                host.Execute("back");
                StartTests.WaitFor(host, "dialog _exitGameDialog", 2);
                host.Execute("back");
                StartTests.WaitUntil(host, () => !host.Execute("show").Contains("_exitGameDialog"), 5);

                var operations = host.SceneContainer.Resolve<ILongOperationService>();
                operations.StartLongOperationImmediately(LongOperationType.LobbyRestRequest);
                StartTests.WaitFor(host, "dialog _preloaderDialog", 2);
                operations.FinishLongOperation(LongOperationType.LobbyRestRequest);
                StartTests.WaitUntil(host, () => !host.Execute("show").Contains("_preloaderDialog"), 5);
                operations.StartLongOperationImmediately(LongOperationType.LobbyRestRequest);
                StartTests.WaitFor(host, "dialog _preloaderDialog", 2);
                Assert.Equal("clicked _preloaderDialog/CloseButton", host.Execute("click _preloaderDialog/CloseButton"));
                StartTests.WaitUntil(host, () => !host.Execute("show").Contains("_preloaderDialog"), 5);
            }
            finally
            {
                host.Stop();
            }
        }

        // Signed in to Google, a watched video is reported as an achievement step; the push id went to the server at
        // login. A restart while waiting in a private room restores the search, and one in a round's last third
        // restores the game (a tapped letter's score shows), whose result is reported to Google (games played, and the intelligence score from the
        // statistic fetched after it); the result's back button brings the lobby back, which closes the game socket,
        // with the bet lost and the level-up the game brought.
        [Fact]
        public void ARestartRestoresTheSearchAndTheGameWhoseResultIsReportedToGoogle()
        {
            var host = new GameHost();
            try
            {
                string player = StartInLobby(host);
                StartTests.WaitUntil(host, () => _server.Log.Contains("POST /api.example/prod/onesignal {\"identityId\":\"" + player + "\",\"oneSignalId\":\"" + OneSignal.GetPermissionSubscriptionState().subscriptionStatus.userId + "\"}"), 5);
                host.SceneContainer.Resolve<ProfileManager>().LoginWithGoogle();
                var auth = host.SceneContainer.Resolve<IAuthService>();
                StartTests.WaitUntil(host, () => GooglePlaySdk.IsAuthenticated && auth.IsGoogleBound, 5);
                GooglePlaySdk.AchievementSteps.Clear();
                GooglePlaySdk.Scores.Clear();
                StartTests.WaitFor(host, "button CoinsForVideoController/_claimButton", 5);
                Assert.StartsWith("clicked", host.Execute("click CoinsForVideoController/_claimButton"));
                StartTests.WaitUntil(host, () => GooglePlaySdk.AchievementSteps.Count > 0, 10);
                var video = GooglePlaySdk.AchievementSteps.Keys.ToList();

                host.Execute("click _playWithFriendsButton");
                host.Execute("click _playWithFriendsDialog/_createButton");
                string table = Regex.Match(StartTests.WaitFor(host, "_privateRoomNumber \"Table #", 5), "Table #\\d+").Value;
                bool searchRestored = false;
                SceneManager.LoadSceneAsync(0);
                host.RunFrames(1);
                host.SceneContainer.Resolve<IGameStateSyncProvider>().PlayerSearchRestoring += (s, e) => searchRestored = true;
                StartTests.WaitUntil(host, () => searchRestored, 20);
                StartTests.WaitFor(host, "_privateRoomNumber \"" + table + "\"", 10);
                host.Execute("click SearchOpponentsController/_backButton");
                int coins = int.Parse(Regex.Match(StartTests.WaitFor(host, Lobby, 10), "_softValueController/_text \"(\\d+)\"").Groups[1].Value);
                // 20 points short of level 2, which the game brings.
                _server.Admin("exp", "{\"PlayerId\":\"" + player + "\",\"Exp\":80}");
                OneSignal.Tags.Remove("level");

                host.Execute("click CarouselPlayButton/_button");
                StartTests.WaitUntil(host, () => _server.Log.Contains("-> " + player + " StartSearchPlayers"), 10);
                StartTests.WaitFor(host, "screen _gameCanvas", 20);
                var timer = host.SceneContainer.Resolve<GameTimer>();
                StartTests.WaitUntil(host, () => timer.IsRunning && timer.Progress > 0.67f, 40);

                bool gameRestored = false;
                SceneManager.LoadSceneAsync(0);
                host.RunFrames(1);
                host.SceneContainer.Resolve<IGameStateSyncProvider>().GameProcessRestoring += (s, e) => gameRestored = true;
                StartTests.WaitUntil(host, () => gameRestored, 20);
                string shown = StartTests.WaitFor(host, "screen _gameCanvas", 10);
                // A popup the lobby showed at the start, before the restore hid it, is closed over the game.
                if (shown.Contains("dialog _newAchievementDialog"))
                {
                    host.Execute("click _newAchievementDialog/CloseButton");
                }
                // Restored in the round's last third, a tapped letter's score shows (times that third's factor, 1).
                timer = host.SceneContainer.Resolve<GameTimer>();
                StartTests.WaitUntil(host, () => timer.IsRunning, 10);
                Assert.Equal(RoundPart.Finish, timer.Part);
                host.Execute("tap _charSetController/_parent/Char0");
                StartTests.WaitMatch(host, "WordScoreCounter/_text \"[1-9]\\d*\"", 2);

                StartTests.WaitUntil(host, () => GooglePlaySdk.Scores.Count > 0, 150);
                Assert.True(GooglePlaySdk.AchievementSteps.Keys.Except(video).Any());
                StartTests.WaitFor(host, "button _bottomPanelAnimation/_backButton", 10);
                int closed = SocketsClosed(player);
                host.Execute("click _bottomPanelAnimation/_backButton");
                // The player, who found no word, lost the bet and reached level 2, whose 200 coins the server paid; the
                // level-up shows (after the popups queued before it) and is sent as the push tag.
                StartTests.WaitFor(host, "_softValueController/_text \"" + (coins - 100 + 200) + "\"", 10);
                // The carousel was filled to its end and the popups' queue went on while the restored game hid the lobby.
                Assert.Contains("button GameView(Clone)#7/_pressHandler", StartTests.WaitForPopup(host, "dialog _levelUpDialog", 10));
                Assert.Equal("2", OneSignal.Tags["level"]);
                // The leave message goes out before the socket closes.
                _server.WaitLogged("<- " + player + " RequestLeaveRoom");
                StartTests.WaitUntil(host, () => SocketsClosed(player) == closed + 1, 5);
            }
            finally
            {
                host.Stop();
            }
        }

        // Starts the app and waits for the lobby of the logged-in player, its overlay gone; returns the player's id.
        private static string StartInLobby(GameHost host)
        {
            host.Start();
            // The first run loads the scene again once (the language is stored).
            DiContainer first = host.SceneContainer;
            StartTests.WaitUntil(host, () => host.SceneContainer != first && !string.IsNullOrEmpty(host.SceneContainer.Resolve<IAuthService>().Token)
                && host.Execute("show").StartsWith(Lobby) && !host.Execute("show").Contains("_loadingDialog"), 30);
            return host.SceneContainer.Resolve<IAuthService>().Token;
        }

        private int SocketsClosed(string player)
        {
            return Regex.Matches(_server.Log, "socket closed " + player).Count;
        }
    }
}
