using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Assets.Scripts.Network;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.Scenes.Lobby;
using Assets.Scripts.Scenes.Maintenance;
using Facebook.Unity;
using GooglePlayGames;
using Host;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

namespace Tests
{
    /// <summary>
    /// The app's flow from its own start: loading, login, first data load, lobby; the kept login; a refused
    /// Facebook login; a lost connection.
    /// </summary>
    [Collection("server")]
    public class FlowTests
    {
        /// <summary>
        /// Text that WaitFor looks for in the host's listing of what is shown once the lobby screen
        /// is up.
        /// </summary>
        private const string Lobby = "screen _lobbyCanvas";
        /// <summary>
        /// Only the start of the error message, as the assertion below puts no closing quote after
        /// it.
        /// </summary>
        private const string ConnectionFailed = "Could not connect to the server.";

        private readonly StandInServer _server;

        public FlowTests(StandInServer server)
        {
            _server = server;
        }

        [Fact]
        public void TheStartRaisesTheFlowEventsInOrderUpToTheLobby()
        {
            var host = new GameHost();
            try
            {
                host.Start();
                var events = new List<string>();
                bool maintenanceChecked = false;
                // The first run reloads the scene once (the language is stored), so each new scene's services are
                // followed from its first frame on.
                DiContainer followed = null;
                // The 900-frame cap keeps a start that never reaches the lobby from looping
                // forever; the event list assertion below then fails with whatever was recorded.
                for (int frame = 0; frame < 900 && !events.Contains("LobbyActivated"); frame++)
                {
                    // A new container means the scene was loaded again, and handlers on the old
                    // scene's services do not carry over, so the new services get subscribed. On
                    // the first pass followed is null, so the subscription happens right after
                    // Start.
                    if (host.SceneContainer != followed)
                    {
                        followed = host.SceneContainer;
                        var gameController = followed.Resolve<IGameController>();
                        var profileManager = followed.Resolve<ProfileManager>();
                        gameController.ApplicationStarted += (s, e) => events.Add("ApplicationStarted");
                        profileManager.LoginStarted += (s, e) => events.Add("LoginStarted");
                        profileManager.GameUserLoggedIn += (s, e) => events.Add("GameUserLoggedIn");
                        gameController.LoadingLobbyFirstTime += (s, e) => events.Add("LoadingLobbyFirstTime");
                        followed.Resolve<GameDataLoader>().GameDataLoaded += (s, e) => events.Add("GameDataLoaded");
                        gameController.LobbyActivated += (s, e) => events.Add("LobbyActivated");
                        followed.Resolve<MaintenanceMonitor>().StateReceived += (s, e) => maintenanceChecked = true;
                    }
                    // One frame per pass, so a new scene's services are subscribed before its next
                    // frame runs.
                    host.RunFrames(1);
                }
                StartTests.WaitFor(host, Lobby, 5);

                // Exact order and count: each event must be recorded once, across both scene
                // loads.
                Assert.Equal(new[]
                {
                    "ApplicationStarted", "LoginStarted", "GameUserLoggedIn", "LoadingLobbyFirstTime", "GameDataLoaded",
                    "LobbyActivated"
                }, events);
                Assert.True(maintenanceChecked, "the maintenance monitor did not run");
            }
            finally
            {
                host.Stop();
            }
        }

        [Fact]
        public void TheAppsReloadLogsTheSamePlayerInFromTheKeptToken()
        {
            var host = new GameHost();
            try
            {
                host.Start();
                // The capture group keeps only the guest name, e.g. Guest123, without its quotes.
                string name = Regex.Match(StartTests.WaitFor(host, "_nameText \"Guest", 30), "_nameText \"(Guest\\d+)\"").Groups[1].Value;
                string token = host.SceneContainer.Resolve<IAuthService>().Token;
                // Auth requests so far; the log is shared, so only growth after the reload counts.
                int logins = Regex.Matches(_server.Log, "/user/auth").Count;

                // Loads scene 0 again the way a restart does; the frame lets the load begin before
                // the wait.
                SceneManager.LoadSceneAsync(0);
                host.RunFrames(1);
                StartTests.WaitFor(host, "_nameText \"" + name + "\"", 30);

                Assert.Equal(token, host.SceneContainer.Resolve<IAuthService>().Token);
                // No new /user/auth request, so the second login used the stored token.
                Assert.Equal(logins, Regex.Matches(_server.Log, "/user/auth").Count);
            }
            finally
            {
                host.Stop();
            }
        }

        [Fact]
        public void ACancelledOrFailedSocialLoginRaisesItsEventAndBindsNothing()
        {
            var host = new GameHost();
            try
            {
                host.Start();
                StartTests.WaitFor(host, Lobby, 30);
                var profileManager = host.SceneContainer.Resolve<ProfileManager>();
                var authService = host.SceneContainer.Resolve<IAuthService>();
                string token = authService.Token;
                var events = new List<string>();
                profileManager.LoginWithFacebookCanceled += (s, e) => events.Add("Canceled");
                profileManager.LoginWithFacebookFailed += (s, e) => events.Add("Failed");
                profileManager.LoginWithGoogleFailed += (s, e) => events.Add("GoogleFailed");
                profileManager.GameUserLoggedIn += (s, e) => events.Add("LoggedIn");
                // Signs both SDKs out so that none of the three logins starts from a signed-in
                // session.
                FacebookSdk.LogOut();
                GooglePlaySdk.SignOut();

                // One flag is set before each login call, and the expected list requires the three
                // events in call order.
                FacebookSdk.CancelNextLogin = true;
                profileManager.LoginWithFacebook();
                FacebookSdk.FailNextLogin = true;
                profileManager.LoginWithFacebook();
                GooglePlaySdk.CancelNextLogin = true;
                profileManager.LoginWithGoogle();
                // Waits for exactly three events; a LoggedIn event would change the count or the
                // order and fail the assertion below.
                StartTests.WaitUntil(host, () => events.Count == 3, 5);

                Assert.Equal(new[] { "Canceled", "Failed", "GoogleFailed" }, events);
                Assert.False(authService.IsFacebookBound);
                Assert.False(authService.IsGoogleBound);
                Assert.True(authService.IsGuest);
                // Same token: no failed login replaced the guest session.
                Assert.Equal(token, authService.Token);
            }
            finally
            {
                host.Stop();
            }
        }

        [Fact]
        public void ALostGameSocketShowsTheRestartDialogWhichBringsTheLobbyBack()
        {
            var host = new GameHost();
            try
            {
                host.Start();
                StartTests.WaitFor(host, Lobby, 30);

                bool lost = false;
                host.SceneContainer.Resolve<ConnectionLostHandler>().ConnectionLost += (s, e) => lost = true;

                // The game socket is refused (no such path on the server), as a socket that breaks off.
                Environment.SetEnvironmentVariable("GAME_STANDIN_URL", _server.Url + "/gone");
                // The finally block restores the URL even if GetConnection throws, so later tests
                // in the collection still reach the server.
                try
                {
                    host.SceneContainer.Resolve<IConnectionManager>().GetConnection();
                }
                finally
                {
                    // Put back as soon as the call returns, so the restart further down connects
                    // to the working path.
                    Environment.SetEnvironmentVariable("GAME_STANDIN_URL", _server.Url);
                }
                StartTests.WaitFor(host, "dialog _commonErrorDialog", 10);
                Assert.True(lost, "ConnectionLost was not raised");
                Assert.Contains("_commonErrorDialog/_messagePro \"" + ConnectionFailed, host.Execute("show"));

                // Its button restarts the app, which comes back to the lobby without the dialog.
                var before = host.SceneContainer;
                host.Execute("click _commonErrorDialog/ConfirmButton");
                // Waits for a new container first; otherwise the old scene's lobby could satisfy
                // the lobby wait below before the restart has happened.
                StartTests.WaitUntil(host, () => host.SceneContainer != before, 5);
                string shown = StartTests.WaitFor(host, Lobby, 30);
                Assert.DoesNotContain("_commonErrorDialog", shown);
            }
            finally
            {
                host.Stop();
            }
        }
    }
}
