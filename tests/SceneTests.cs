using System.Text;
using System.Text.RegularExpressions;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.MainGame;
using Assets.Scripts.Scenes.Maintenance;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The debug and test scenes as the host builds them from their argument (issue 15).
    [Collection("server")]
    public class SceneTests
    {
        private readonly StandInServer _server;

        public SceneTests(StandInServer server)
        {
            _server = server;
        }

        [Fact]
        public void TheOfflineGamePlaysARoundFromTheTestState()
        {
            var host = new GameHost();
            try
            {
                host.Start("debug");
                StartTests.WaitFor(host, "_nameText \"Guest", 30);
                host.Execute("click CarouselPlayButton/_button");
                host.Wait(1);
                host.Execute("call GameStateReceiverMock GetState");
                string shown = StartTests.WaitFor(host, "screen _gameCanvas", 10);

                // TestUtils' state: its three players and the letters of its round word.
                Assert.Contains("_playerViews0/Nickname \"player 1\"", shown);
                Assert.Contains("_playerViews2/Nickname \"player 3\"", shown);
                Assert.Contains("_charSetController/_parent/Char6", shown);
                Assert.True(host.SceneContainer.Resolve<GameTimer>().IsRunning, "the round does not run:\n" + shown);
            }
            finally
            {
                host.Stop();
            }
        }

        [Fact]
        public void ABotJoinsTheRoomOfThePlayer()
        {
            var host = new GameHost();
            try
            {
                host.Start("bots");
                StartTests.WaitFor(host, "_nameText \"Guest", 30);
                host.Execute("click CarouselPlayButton/_button");
                host.Wait(1);
                string label = Regex.Match(host.Execute("gui"), "Start Arena \\S+ from BOT_1_TOKEN_PLACEHOLDER").Value;
                Assert.NotEqual("", label);
                host.Execute("gui " + label);
                host.Wait(3);

                // The server tells the player (not a bot) that the first bot joined its room.
                Assert.Matches("-> (?!BOT_)\\S+ GamePlayerConnected .*\"PlayerId\":\"BOT_1_TOKEN_PLACEHOLDER\"", _server.Log);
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
            Application.LogCallback record = (text, stack, type) => { lock (log) { log.AppendLine(text); } };
            var host = new GameHost();
            try
            {
                host.Start("heartbeat");
                Application.logMessageReceived += record;
                for (int i = 0; i < 30 && !Logged(log, "event = HeartBeat"); i++)
                {
                    host.Wait(0.5f);
                }
                Assert.True(Logged(log, "event = HeartBeat"), "no heartbeat sent:\n" + log);
            }
            finally
            {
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
                host.Wait(1);
                MaintenanceStateReceivedArgs state = null;
                host.SceneContainer.Resolve<IMaintenanceService>().MaintenanceStateReceived += (s, e) => state = e;
                Assert.StartsWith("pressed", host.Execute("gui Get m service info"));
                for (int i = 0; i < 20 && state == null; i++)
                {
                    host.Wait(0.5f);
                }

                Assert.NotNull(state);
                Assert.False(state.IsMaintenaceInProgress || state.IsMaintenaceComming || state.IsClientIsDeprecated);
            }
            finally
            {
                host.Stop();
            }
        }

        [Fact]
        public void TheStateRequestReturnsTheStateOfTheGameInPlay()
        {
            var host = new GameHost();
            try
            {
                host.Start("gamestate");
                StartTests.WaitFor(host, "_nameText \"Guest", 30);
                host.Execute("click CarouselPlayButton/_button");
                StartTests.WaitFor(host, "screen _gameCanvas", 20);
                GameStateReceivedArgs answer = null;
                host.SceneContainer.Resolve<IGameStateSyncProvider>().GameProcessRestoring += (s, e) => answer = e;
                Assert.StartsWith("pressed", host.Execute("gui Get state"));
                for (int i = 0; i < 20 && answer == null; i++)
                {
                    host.Wait(0.25f);
                }

                Assert.NotNull(answer);
                Assert.Equal("minsk", answer.State.ArenaId);
                Assert.NotEmpty(answer.State.Rounds);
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
