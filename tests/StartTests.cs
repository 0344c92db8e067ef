/*
 * Runs the game app end to end through GameHost: each test starts the host, polls the text
 * returned by the "show" command until the expected labels appear, and asserts on that text and on
 * the server's request log. The static helpers are internal so other test classes can reuse them
 * to reach the lobby and wait on screens, popups or conditions. Every waiter loops on host.Wait
 * with a fixed step until its condition holds or the time budget runs out. It then asserts once
 * more, so a timeout fails with the last shown text in the message.
 */
using System;
using System.Text.RegularExpressions;
using Host;
using Xunit;

namespace Tests
{
    [Collection("server")]
    public class StartTests
    {
        /// <summary>
        /// xUnit supplies this for the "server" collection; its Log is read to see which requests
        /// the app sent.
        /// </summary>
        private readonly StandInServer _server;

        public StartTests(StandInServer server)
        {
            _server = server;
        }

        [Fact]
        public void TheAppLogsInAsAGuestAndShowsTheLobby()
        {
            var host = new GameHost();
            // The finally stops the host even when an assertion throws, so a failed test does not
            // leave the app running.
            try
            {
                host.Start();
                // The guest name appears only after login, so the snapshot returned here is the
                // one the lobby checks below read.
                string shown = WaitFor(host, "_nameText \"Guest", 30);

                Assert.Contains("screen _lobbyCanvas", shown);
                Assert.Matches("_levelText \"1\"", shown);
                Assert.Contains("_softValueController/_text \"1000\"", shown);
                Assert.Contains("_hardValueController/_text \"20\"", shown);
                Assert.Contains("GameView(Clone)/_bet \"100\"", shown);
                // The auth path in the server log shows that the guest login reached the server.
                Assert.Contains("/user/auth", _server.Log);
            }
            finally
            {
                host.Stop();
            }
        }

        // A new guest in the lobby, with the first-run tutorial closed.
        internal static GameHost StartInLobby()
        {
            var host = new GameHost();
            host.Start();
            // The close button only exists once the tutorial dialog is up, so clicking before this
            // wait could miss it.
            WaitFor(host, "_firstTutorialDialog/CloseButton", 30);
            host.Execute("click _firstTutorialDialog/CloseButton");
            // One second lets the dialog close before the caller inspects the lobby.
            host.Wait(1);
            return host;
        }

        internal static void WaitUntil(GameHost host, Func<bool> condition, float seconds)
        {
            // With a 0.1 s step, a budget of 3 s allows up to 30 waits; the condition is checked
            // before each one.
            for (float waited = 0; waited < seconds && !condition(); waited += 0.1f)
            {
                host.Wait(0.1f);
            }
            Assert.True(condition(), "not reached in " + seconds + " s");
        }

        internal static string WaitMatch(GameHost host, string pattern, float seconds, Func<bool> ready = null)
        {
            // A null ready means the regex alone decides; otherwise both must hold on the same
            // poll.
            Func<string, bool> done = text => Regex.IsMatch(text, pattern) && (ready == null || ready());
            // The first snapshot is taken before any wait, so an already-shown match returns at
            // once.
            string shown = host.Execute("show");
            for (float waited = 0; waited < seconds && !done(shown); waited += 0.5f)
            {
                host.Wait(0.5f);
                shown = host.Execute("show");
            }
            Assert.True(done(shown), "not shown: " + pattern + "\n" + shown);
            return shown;
        }

        // Waits for the lobby's popup dialog, closing with back those the queue shows before it; returns what shows.
        internal static string WaitForPopup(GameHost host, string dialog, float seconds)
        {
            string shown = WaitMatch(host, "dialog _(levelUpDialog|newContentDialog|newAchievementDialog)", seconds);
            // At most five queued popups are closed with back; if the wanted dialog is still
            // absent, the assert below fails.
            for (int closed = 0; closed < 5 && !shown.Contains(dialog); closed++)
            {
                host.Execute("back");
                shown = WaitMatch(host, "dialog _(levelUpDialog|newContentDialog|newAchievementDialog)", seconds);
            }
            Assert.True(shown.Contains(dialog), "not shown: " + dialog + "\n" + shown);
            return shown;
        }

        internal static string WaitFor(GameHost host, string text, float seconds)
        {
            string shown = "";
            // Because shown starts empty, a non-empty text is never found before the first 0.5 s
            // wait; 30 s allows up to 60 polls.
            for (float waited = 0; waited < seconds && !shown.Contains(text); waited += 0.5f)
            {
                host.Wait(0.5f);
                shown = host.Execute("show");
            }
            Assert.True(shown.Contains(text), "not shown: " + text + "\n" + shown);
            return shown;
        }
    }
}
