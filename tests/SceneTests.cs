/*
 * Starts the game host in a named debug or test scene, drives it with host commands, and polls its
 * screen, GUI, Unity log, resolved services or the server's log until the expected result appears
 * or a bounded wait runs out. Each test owns one GameHost and stops it in finally.
 * GAME_STANDIN_URL is process-wide and tells each host where the server is, so the offline test
 * points it away and then restores it.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.MainGame;
using Assets.Scripts.Scenes.Maintenance;
using Host;
using UnityEngine;
using Xunit;
using Zenject;

namespace Tests
{
    // The debug and test scenes as the host builds them from their argument.
    [Collection("server")]
    public class SceneTests
    {
        private readonly StandInServer _server;

        /// <summary>
        /// xUnit passes in the one StandInServer shared by every class of the "server" collection,
        /// so its address and log outlive each test.
        /// </summary>
        public SceneTests(StandInServer server)
        {
            _server = server;
        }

        [Fact]
        public void TheOfflineGamePlaysARoundFromTheTestState()
        {
            // No server: every outside address of the game points where nothing answers.
            Environment.SetEnvironmentVariable("GAME_STANDIN_URL", "http://localhost:1");
            var host = new GameHost();
            try
            {
                host.Start("debug");
                host.Execute("call GameStateReceiverMock GetState");
                string shown = StartTests.WaitFor(host, "screen _gameCanvas", 5);
                // Group 1 keeps the quotes, for example "K" with its quotes, which is the form the
                // word's letters take in the show output. With no match the group is empty, which
                // the NotEqual below catches.
                string letter = Regex.Match(shown, "_charSetController/_parent/Char0 (\"\\w\")").Groups[1].Value;
                host.Execute("tap _charSetController/_parent/Char0");

                // TestUtils' state: its players and the letters of its round word; the tapped letter starts the word.
                Assert.Contains("_playerViews2/Nickname \"player 3\"", shown);
                Assert.NotEqual("", letter);
                Assert.Contains("_wordController/_parent/Char0 " + letter, host.Execute("show"));
            }
            finally
            {
                host.Stop();
                // Later tests read this process-wide variable when their host starts, so it must
                // point at the fixture again.
                Environment.SetEnvironmentVariable("GAME_STANDIN_URL", _server.Url);
            }
        }

        [Fact]
        public void ABotJoinsTheRoomOfThePlayer()
        {
            var host = new GameHost();
            try
            {
                host.Start("bots");
                // The play button ignores clicks until the arenas have come, which fill the carousel.
                StartTests.WaitFor(host, "button GameView(Clone)/_pressHandler", 30);
                host.Execute("click CarouselPlayButton/_button");
                string label = "";
                // The lambda keeps the whole matched button text, arena id included, so the loop
                // ends once a bot's arena is listed and the exact label is ready to press.
                StartTests.WaitUntil(host, () => (label = Regex.Match(host.Execute("gui"), "Start Arena \\S+ from BOT_1_TOKEN_PLACEHOLDER").Value) != "", 5);
                host.Execute("gui " + label);

                // The server tells the player (not a bot) that the first bot joined its room.
                _server.WaitLogged("-> (?!BOT_)\\S+ GamePlayerConnected .*\"PlayerId\":\"BOT_1_TOKEN_PLACEHOLDER\"", 10);
            }
            finally
            {
                host.Stop();
            }
        }

        [Fact]
        public void HeartbeatsFlowOnceTheSessionStarts()
        {
            var log = new StringBuilder();
            // Appends under the same lock that Logged takes, so an append and a read never
            // overlap.
            Application.LogCallback record = (text, stack, type) => { lock (log) { log.AppendLine(text); } };
            var host = new GameHost();
            try
            {
                host.Start("heartbeat");
                // Subscribed only after Start returns, so only messages logged from then on are
                // searched.
                Application.logMessageReceived += record;
                // Up to 30 half-second waits, ending early once a heartbeat line shows. A failure
                // reports the whole captured log.
                for (int i = 0; i < 30 && !Logged(log, "event = HeartBeat"); i++)
                {
                    host.Wait(0.5f);
                }
                Assert.True(Logged(log, "event = HeartBeat"), "no heartbeat sent:\n" + log);
            }
            finally
            {
                // Unsubscribing keeps the static Unity event from carrying this test's handler
                // into later tests.
                Application.logMessageReceived -= record;
                host.Stop();
            }
        }

        [Fact]
        public void TheMaintenanceCheckReports()
        {
            var host = new GameHost();
            try
            {
                host.Start("maintenance");
                // Waiting for the button means the scene is up before its container is used.
                // Subscribing before the press means a quick answer is not missed.
                StartTests.WaitUntil(host, () => host.Execute("gui").Contains("Get m service info"), 5);
                MaintenanceStateReceivedArgs state = null;
                host.SceneContainer.Resolve<IMaintenanceService>().MaintenanceStateReceived += (s, e) => state = e;
                Assert.StartsWith("pressed", host.Execute("gui Get m service info"));
                for (int i = 0; i < 20 && state == null; i++)
                {
                    host.Wait(0.5f);
                }

                Assert.NotNull(state);
                // All three flags must be false: no maintenance under way or coming, and the
                // client not deprecated.
                Assert.False(state.IsMaintenaceInProgress || state.IsMaintenaceComming || state.IsClientIsDeprecated);
            }
            finally
            {
                host.Stop();
            }
        }

        [Fact]
        public void TheStateRequestIsAnswered()
        {
            var host = new GameHost();
            try
            {
                host.Start("gamestate");
                // The first connection stores the player's language, which loads the scene again.
                DiContainer first = host.SceneContainer;
                host.Execute("gui Get state");
                // Services from the first container belong to the discarded scene, so the handler
                // is attached only once the container reference has changed.
                StartTests.WaitUntil(host, () => host.SceneContainer != first, 10);
                GameStateReceivedArgs answer = null;
                host.SceneContainer.Resolve<IGameStateSyncProvider>().GameProcessRestoring += (s, e) => answer = e;
                Assert.StartsWith("pressed", host.Execute("gui Get state"));
                StartTests.WaitUntil(host, () => answer != null, 10);

                // The server's answer: no game in play, the state before any game.
                Assert.Equal(ClientGameState.Init, answer.GameState.CurrentState);
            }
            finally
            {
                host.Stop();
            }
        }

        private static bool Logged(StringBuilder log, string text)
        {
            lock (log)
            {
                return log.ToString().Contains(text);
            }
        }
    }
}
