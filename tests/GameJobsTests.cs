using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Assets.Scripts.Domain;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Network.DataProviders.PowerupsProviders;
using Assets.Scripts.UI.Chat;
using Assets.Scripts.Scenes.MainGame;
using Assets.Scripts.Scenes.MainGame.PowerUps;
using Assets.Scripts.Scenes.MainGame.TimeLiners;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The game's jobs in and around a round, each from the lobby as a player starts them: power-ups and a pack
    /// bought mid-game, the crown and the opponents' hidden words, the last second, leaving a search, revenge,
    /// a playoff, a private room over two hosts, chat bubbles, the word's definition, the back button, the hints.
    /// </summary>
    [Collection("server")]
    public class GameJobsTests
    {
        private const string Tile = "_charSetController/_parent/Char";

        private readonly StandInServer _server;

        public GameJobsTests(StandInServer server)
        {
            _server = server;
        }

        // Each power-up spends one of its three, does its thing, and the empty hint buys its pack in the game.
        [Fact]
        public void ThePowerUpsSpendTheStockAndAnEmptyOneBuysAPack()
        {
            var host = StartRound();
            try
            {
                var monitor = host.SceneContainer.Resolve<IPowerUpsMonitor>();
                var timer = host.SceneContainer.Resolve<GameTimer>();
                Assert.Equal(new[] { 3, 3, 3, 3 }, Enum.GetValues(typeof(PowerUp)).Cast<PowerUp>().Select(monitor.GetInfo));

                // The bonus letter opens the locked tile.
                Assert.Contains("_charSetController/_bonusChar \"LOCKED\"", host.Execute("show"));
                host.Execute("click _bonusChar/IconTextButton");
                string shown = StartTests.WaitMatch(host, "_charSetController/_bonusChar \"[A-Z]\"", 5);
                Assert.Equal(2, monitor.GetInfo(PowerUp.BonusChar));

                // The hint types a word, ready to be entered.
                host.Execute("click _help/IconTextButton");
                shown = StartTests.WaitMatch(host, Tile + @"\d+ ""ENTER""", 5);
                Assert.Contains("_help/IconTextButton \"2\"", shown);
                Assert.Matches("_wordController/_parent/Char0 \"[A-Z]\"", shown);

                // Extra time, once it is allowed in the round, adds its seconds to the clock. The button can enable a
                // frame before the round's clock passes the seconds it adds (the stand-in's 10), and the timer rejects
                // a larger request whole, so the tap waits for the clock.
                StartTests.WaitFor(host, "_addTime/IconTextButton \"3\"", 10);
                StartTests.WaitUntil(host, () => timer.RoundSec * timer.Progress > 10, 1);
                float left = timer.RoundSec * (1 - timer.Progress);
                host.Execute("click _addTime/IconTextButton");
                StartTests.WaitUntil(host, () => monitor.GetInfo(PowerUp.AddTime) == 2 && timer.RoundSec * (1 - timer.Progress) > left + 5, 5);
                Assert.InRange(timer.RoundSec * (1 - timer.Progress), left + 8, left + 10);
                Assert.DoesNotContain("_addTime/IconTextButton", host.Execute("show"));

                // Reveal opens some letters of the opponent's last word.
                // (The opponent's next word hides the letters again, so they are looked at as the reveal comes.)
                bool opened = false;
                host.SceneContainer.Resolve<IShowOpponentWordProvider>().ShowWordsActivated += (s, e) =>
                    opened = OpponentChars(host).Any(c => c.State == OpponentCharController.CharState.Opened);
                StartTests.WaitFor(host, "button _showWords/IconTextButton \"3\"", 15);
                host.Execute("click _showWords/IconTextButton");
                StartTests.WaitUntil(host, () => opened, 5);
                Assert.Equal(2, monitor.GetInfo(PowerUp.ShowWords));

                // The last two hints, then the empty button offers the pack, which the coins buy.
                host.Execute("click _help/IconTextButton");
                StartTests.WaitFor(host, "_help/IconTextButton \"1\"", 5);
                host.Execute("click _help/IconTextButton");
                StartTests.WaitFor(host, "_help/IconTextButton \"0\"", 5);
                host.Execute("click _help/IconTextButton");
                shown = StartTests.WaitFor(host, "dialog _help/BuyBonusMessageBox", 5);
                Assert.Contains("_help/BuyBonusMessageBox/PricedButton \"300\"", shown);
                // The box's texts name the pack it sells.
                Assert.EndsWith("-> 3", host.Execute("call _help/BuyBonusMessageBox ApplyParameters {[PACK_AMOUNT]}"));
                host.Execute("click _help/BuyBonusMessageBox/ConfirmButton");
                shown = StartTests.WaitFor(host, "_help/IconTextButton \"3\"", 5);
                Assert.DoesNotContain("dialog _help/BuyBonusMessageBox", shown);
                Assert.Contains("\"packId\":\"help_pack_1\"", _server.Log);
            }
            finally
            {
                host.Stop();
            }
        }

        // An opponent's word shows as hidden tiles, one per letter, and its score takes the crown; a better word of
        // the player's takes it over.
        [Fact]
        public void TheCrownGoesToTheBestScoreAndOpponentsWordsShowHidden()
        {
            var host = StartRound();
            try
            {
                StartTests.WaitMatch(host, @"_playerViews0/ScoreUpdater/_total ""[1-9]\d*""", 20);
                var initializer = host.SceneContainer.Resolve<PlayersInitializer>();
                GamePlayerView[] views = initializer.GetComponentsInChildren<GamePlayerView>();
                GamePlayerView opponent = views.First(v => v.name == "_playerViews0");
                GamePlayerView player = views.First(v => v.name == "_currentPlayer");
                Assert.True(opponent.Crown);
                Assert.False(player.Crown);
                int shownChars = opponent.WordController.Chars.Count(c => c.State == OpponentCharController.CharState.Shown);
                Assert.InRange(shownChars, 3, 10);
                Assert.All(opponent.WordController.Chars.Skip(shownChars), c => Assert.Equal(OpponentCharController.CharState.Hidden, c.State));

                // The round's longest word beats the opponent's.
                Submit(host, LongestWord(host.Execute("show")));
                StartTests.WaitUntil(host, () => player.Crown, 5);
                Assert.False(opponent.Crown);
            }
            finally
            {
                host.Stop();
            }
        }

        // In the round's last seconds the ending sound plays; at its end the finished sound plays and the letters are
        // turned off; the round's result then offers the definition of the round's word.
        [Fact]
        public void TheLastSecondsEndTheRoundAndItsResultDefinesTheWord()
        {
            var host = StartRound();
            try
            {
                var timer = host.SceneContainer.Resolve<GameTimer>();
                var handler = host.SceneContainer.Resolve<LastSecondHandler>();
                AudioSource ending = Field<AudioSource>(handler, "_roundEndingSfx");
                AudioSource finished = Field<AudioSource>(handler, "_roundFinishedSfx");
                bool ended = false;
                timer.Ending += (s, e) => ended = ended || timer.RoundSec * (1 - timer.Progress) <= 2.1f;
                Assert.Contains(Tile + "0", host.Execute("show"));

                for (int i = 0; i < 80 && timer.IsRunning && ending.PlayCount == 0; i++)
                {
                    host.Wait(0.5f);
                }
                Assert.True(ended, "Ending was not raised in the last two seconds");
                Assert.Equal(1, ending.PlayCount);
                Assert.Equal(0, finished.PlayCount);
                Assert.Contains(Tile + "0", host.Execute("show"));

                StartTests.WaitUntil(host, () => finished.PlayCount == 1, 5);
                Assert.False(host.SceneContainer.Resolve<CharSetController>().Enabled);

                // The round's result offers the definition of its word, loaded from the dictionary site at the
                // pre-round; the button opens it (wired in the scene to the dialog's Show).
                string shown = StartTests.WaitFor(host, "button _wordDefinitionButton", 15);
                string word = Regex.Match(shown, "_wordPanel/_wordText \"(\\w+)\"").Groups[1].Value;
                Assert.Equal("clicked _wordDefinitionButton", host.Execute("click _wordDefinitionButton"));
                Assert.StartsWith("called", host.Execute("call _wordDefinitionDialog Show"));
                shown = StartTests.WaitMatch(host, "dialog _wordDefinitionDialog(.|\n)*_messagePro \"[A-Z][a-z]* .+\\.", 10);
                Assert.Matches("_captionPro \"" + word + "\"", shown);
                Assert.Contains("_roundText \"Round 1 of 3\"", shown);
            }
            finally
            {
                host.Stop();
            }
        }

        // Leaving before the room fills is allowed and brings the lobby back; once it has filled, back is refused
        // on the search screen and the server refuses a leave too.
        [Fact]
        public void LeavingASearchIsAllowedBeforeTheRoomFillsAndRefusedAfter()
        {
            var host = StartTests.StartInLobby();
            try
            {
                string player = host.SceneContainer.Resolve<IAuthService>().Token;
                host.Execute("click GameView(Clone)/_pressHandler");
                host.Execute("click _arenaRulesDialog/ConfirmButton");
                StartTests.WaitFor(host, "button SearchOpponentsController/_backButton", 5);
                _server.WaitLogged("<- " + player + " SearchPlayersRequest");
                Assert.Equal("clicked SearchOpponentsController/_backButton", host.Execute("click SearchOpponentsController/_backButton"));
                string shown = StartTests.WaitFor(host, "screen _lobbyCanvas", 5);
                Assert.Contains("_softValueController/_text \"1000\"", shown);
                _server.WaitLogged("-> " + player + @" AckLeaveRoom \{""Allowed"":true\}");

                host.Execute("click GameView(Clone)/_pressHandler");
                host.Execute("click _arenaRulesDialog/ConfirmButton");
                shown = StartTests.WaitFor(host, "_players0/_nickname \"", 10);
                Assert.DoesNotContain("SearchOpponentsController/_backButton", shown);
                host.Execute("back");
                shown = StartTests.WaitFor(host, "dialog _lobbyReturningRejected", 2);
                Assert.Contains("screen _searchCanvas", shown);
                host.Execute("click _lobbyReturningRejected/CloseButton");

                string gameId = Regex.Matches(_server.Log, "-> " + player + @" StopSearchPlayers \{[^}]*""Id"":""(\w+)""").Last().Groups[1].Value;
                host.SceneContainer.Resolve<ISearchScreenDataProvider>().LeaveRoom(gameId, "minsk");
                _server.WaitLogged("-> " + player + @" AckLeaveRoom \{""Allowed"":false\}");
                shown = StartTests.WaitFor(host, "dialog _lobbyReturningRejected", 2);
                Assert.DoesNotContain("screen _lobbyCanvas", shown);
            }
            finally
            {
                host.Stop();
            }
        }

        // The search shows a hint, and the next button changes it to another.
        [Fact]
        public void TheSearchShowsHintsAndTheNextOne()
        {
            var host = StartTests.StartInLobby();
            try
            {
                var hints = Enumerable.Range(1, 12).Select(i => I2.Loc.LocalizationManager.GetTranslation("hint_" + i)).ToList();
                host.Execute("click GameView(Clone)/_pressHandler");
                host.Execute("click _arenaRulesDialog/ConfirmButton");
                string first = Regex.Match(StartTests.WaitFor(host, "_hintText \"", 5), "_hintText \"(.+)\"").Groups[1].Value;
                Assert.Contains(first, hints);

                Assert.Equal("clicked _nextHintButton", host.Execute("click _nextHintButton"));
                string next = first;
                StartTests.WaitUntil(host, () => (next = Regex.Match(host.Execute("show"), "_hintText \"(.+)\"").Groups[1].Value) != first, 5);
                Assert.Contains(next, hints);
            }
            finally
            {
                host.Stop();
            }
        }

        // One host creates a private room, which it cannot start alone; a second host (its own process) is refused a
        // wrong code, joins by the right one (sent once), and the owner starts the game; a chat message shows as a
        // bubble on both sides.
        [Fact]
        public void APrivateRoomIsJoinedByCodeFromASecondHostAndStartedByItsOwner()
        {
            var host = StartTests.StartInLobby();
            var other = new HostProcess();
            try
            {
                host.Execute("click _playWithFriendsButton");
                Assert.StartsWith("clicked", host.Execute("click _playWithFriendsDialog/_createButton"));
                string code = Regex.Match(StartTests.WaitFor(host, "_privateRoomNumber \"Table #", 5), "Table #(\\d+)").Groups[1].Value;
                // Alone in the room, the owner cannot start it.
                host.Execute("click _startPrivateGameButton");
                StartTests.WaitFor(host, "_commonErrorDialog/_messagePro \"The game in room " + code + " could not start.\"", 5);
                host.Execute("click _commonErrorDialog/ConfirmButton");

                other.WaitFor("_firstTutorialDialog/CloseButton", 40);
                other.Send("click _firstTutorialDialog/CloseButton");
                string wrong = new string(code.Reverse().ToArray());
                other.EnterCode(wrong);
                string shown = other.WaitFor("dialog _commonErrorDialog", 10);
                Assert.Contains("There is no room with the code " + wrong + ".", shown);
                other.Send("click _commonErrorDialog/ConfirmButton");
                other.Send("click _joinPrivateTableDialog/CloseButton");

                int seen = other.Output.Length;
                other.EnterCode(code);
                StartTests.WaitFor(host, "_players0/_nickname \"Guest", 10);
                other.WaitFor("_privateRoomNumber \"Table #" + code + "\"", 5);
                // The dialog opened a second time selects the arena once.
                Assert.Single(Regex.Matches(other.Output.Substring(seen), "CitySelected"));

                Assert.StartsWith("clicked", host.Execute("click _startPrivateGameButton"));
                var timer = host.SceneContainer.Resolve<GameTimer>();
                StartTests.WaitMatch(host, Tile + @"\d+ ""[A-Z]""", 20, () => timer.IsRunning);
                Assert.Contains("_playersInitializer/_playerViews0/Nickname \"Guest", host.Execute("show"));
                other.WaitFor("_roundNum \"1\"", 10);

                host.SceneContainer.Resolve<IChatService>().Send("base_message_1");
                StartTests.WaitFor(host, "_currentPlayer/ChatBubbleController/_text \"Hello!\"", 5);
                other.WaitFor("_playerViews0/ChatBubbleController/_text \"Hello!\"", 5);
            }
            finally
            {
                other.Stop();
                host.Stop();
            }
        }

        // Back in a game asks whether to leave the app; closing keeps the game, confirming quits.
        [Fact]
        public void TheInGameBackButtonAsksBeforeQuitting()
        {
            var host = StartRound();
            try
            {
                host.Execute("back");
                string shown = StartTests.WaitFor(host, "dialog _exitGameDialog", 2);
                Assert.Contains("screen _gameCanvas", shown);
                host.Execute("click _exitGameDialog/CloseButton");
                StartTests.WaitUntil(host, () => !host.Execute("show").Contains("_exitGameDialog"), 5);
                Assert.False(host.Finished);

                host.Execute("back");
                StartTests.WaitFor(host, "dialog _exitGameDialog", 2);
                host.Execute("click _exitGameDialog/ConfirmButton");
                StartTests.WaitUntil(host, () => host.Finished, 5);
            }
            finally
            {
                host.Stop();
            }
        }

        // A new guest searches in the first arena and waits for round 1's clock to run.
        private static GameHost StartRound()
        {
            var host = StartTests.StartInLobby();
            host.Execute("click GameView(Clone)/_pressHandler");
            host.Execute("click _arenaRulesDialog/ConfirmButton");
            var timer = host.SceneContainer.Resolve<GameTimer>();
            StartTests.WaitMatch(host, Tile + @"\d+ ""[A-Z]""", 30, () => timer.IsRunning);
            return host;
        }

        // The longest word of the dictionary that the shown tiles make (the round's word).
        private static string LongestWord(string shown)
        {
            string letters = string.Concat(Regex.Matches(shown, Tile + @"\d+ ""([A-Z])""").Select(m => m.Groups[1].Value));
            string path = Path.Combine(AppContext.BaseDirectory, "Data/dictionaries/en.txt");
            return File.ReadAllText(path).Trim().Split(',').Where(w => w.All(c => w.Count(x => x == c) <= letters.Count(x => x == c)))
                .OrderByDescending(w => w.Length).First();
        }

        // Taps the word's letters, then the tile that has become ENTER.
        private static void Submit(GameHost host, string word)
        {
            string shown = host.Execute("show");
            var used = new HashSet<int>();
            foreach (char letter in word)
            {
                int tile = Regex.Matches(shown, Tile + @"(\d+) """ + letter + @"""").Select(m => int.Parse(m.Groups[1].Value))
                    .First(i => !used.Contains(i));
                used.Add(tile);
                host.Execute("tap " + Tile + tile);
            }
            string enter = Regex.Match(host.Execute("show"), Tile + @"(\d+) ""ENTER""").Groups[1].Value;
            host.Execute("tap " + Tile + enter);
        }

        private static OpponentCharController[] OpponentChars(GameHost host)
        {
            return host.SceneContainer.Resolve<PlayersInitializer>().GetComponentsInChildren<GamePlayerView>()
                .First(v => v.name == "_playerViews0").WordController.Chars;
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

    }

    /// <summary>
    /// A second game host in its own process (the engine stand-in is one per process), driven by its standard input.
    /// </summary>
    internal sealed class HostProcess
    {
        private readonly Process _process;
        private readonly StringBuilder _output = new StringBuilder();

        public HostProcess()
        {
            string configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
            string root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
            string dll = Path.Combine(root, "host/bin", configuration, "net10.0/Host.dll");
            _process = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            });
            DataReceivedEventHandler read = (s, e) =>
            {
                if (e.Data != null)
                {
                    lock (_output) { _output.AppendLine(e.Data); }
                }
            };
            _process.OutputDataReceived += read;
            _process.ErrorDataReceived += read;
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
        }

        // What the second host has printed so far, its log included.
        public string Output
        {
            get { lock (_output) { return _output.ToString(); } }
        }

        public void Send(string command)
        {
            _process.StandardInput.WriteLine(command);
            _process.StandardInput.WriteLine("wait 0.3");
        }

        // Sends `show` until its answer holds the text, and returns that answer.
        public string WaitFor(string text, float seconds)
        {
            string shown = "";
            for (float waited = 0; waited < seconds && !shown.Contains(text); waited += 0.5f)
            {
                shown = Show();
                if (!shown.Contains(text))
                {
                    Thread.Sleep(500);
                }
            }
            Assert.True(shown.Contains(text), "the second host did not show: " + text + "\n" + shown);
            return shown;
        }

        // Opens the join dialog from the lobby and taps the code's digits, then the last one again (now ENTER).
        public void EnterCode(string code)
        {
            Send("click _playWithFriendsButton");
            Send("click _playWithFriendsDialog/_joinButton");
            string shown = WaitFor("dialog _joinPrivateTableDialog", 5);
            var digits = Regex.Matches(shown, @"button (\S*Char\d+) ""(\d)""").ToDictionary(m => m.Groups[2].Value[0], m => m.Groups[1].Value);
            foreach (char digit in code)
            {
                Send("tap " + digits[digit]);
            }
            Send("tap " + digits[code[code.Length - 1]]);
        }

        public void Stop()
        {
            if (!_process.HasExited)
            {
                _process.Kill(true);
            }
            _process.Dispose();
        }

        private string Show()
        {
            string marker = "echo-" + Guid.NewGuid().ToString("N");
            int start;
            lock (_output) { start = _output.Length; }
            _process.StandardInput.WriteLine("show");
            _process.StandardInput.WriteLine(marker);
            for (int i = 0; i < 50; i++)
            {
                lock (_output)
                {
                    string text = _output.ToString(start, _output.Length - start);
                    int end = text.IndexOf(marker, StringComparison.Ordinal);
                    if (end >= 0)
                    {
                        return string.Join("\n", text.Substring(0, end).Split('\n').Where(l => !l.StartsWith("[")));
                    }
                }
                Thread.Sleep(100);
            }
            return "";
        }
    }
}
