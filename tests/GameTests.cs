using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Scripts.Scenes.MainGame;
using Host;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    [Collection("server")]
    public class GameTests
    {
        private const string Tile = "_charSetController/_parent/Char";

        private readonly StandInServer _server;
        private readonly HashSet<string> _dictionary;

        public GameTests(StandInServer server)
        {
            _server = server;
            string path = Path.Combine(AppContext.BaseDirectory, "Data/dictionaries/en.txt");
            _dictionary = new HashSet<string>(File.ReadAllText(path).Trim().Split(','));
        }

        // The player picks the first arena, reads its rules, searches, meets a stand-in opponent, plays three rounds
        // (a right, a wrong and a repeated word in the first), sees each round's result and the game's result with
        // the prize, and asks the same opponent for revenge, which starts a new game with it.
        [Fact]
        public void ThePlayerPlaysAWholeGameFromTheLobbyWinsThePrizeAndTakesRevenge()
        {
            var host = new GameHost();
            try
            {
                host.Start();
                string shown = StartTests.WaitFor(host, "_softValueController/_text \"1000\"", 30);
                if (shown.Contains("dialog _firstTutorialDialog"))
                {
                    host.Execute("click _firstTutorialDialog/CloseButton");
                }

                Assert.Equal("clicked GameView(Clone)/_pressHandler", host.Execute("click GameView(Clone)/_pressHandler"));
                shown = host.Execute("show");
                Assert.Contains("dialog _arenaRulesDialog", shown);
                Assert.Contains("_infoRoundsText \"3 rounds of 30 seconds\"", shown);
                Assert.Contains("_betAmountText \"100\"", shown);
                // Closed and opened again, the rules start the arena once.
                host.Execute("click _arenaRulesDialog/CloseButton");
                host.Execute("click GameView(Clone)/_pressHandler");

                Assert.Equal("clicked _arenaRulesDialog/ConfirmButton", host.Execute("click _arenaRulesDialog/ConfirmButton"));
                shown = StartTests.WaitFor(host, "_players0/_nickname \"", 20);
                Assert.Contains("screen _searchCanvas", shown);
                string opponent = Regex.Match(shown, "_players0/_nickname \"(.+)\"").Groups[1].Value;
                string player = Regex.Matches(_server.Log, @"<- (\w+) SearchPlayersRequest \{""ArenaId"":""minsk""").Last().Groups[1].Value;

                var timer = host.SceneContainer.Resolve<GameTimer>();
                int total = 0;
                for (int round = 1; round <= 3; round++)
                {
                    // The letters are tapped once the round's clock runs (the pre-round's countdown shows them already).
                    shown = StartTests.WaitMatch(host, Tile + @"\d+ ""[A-Z]""", 30, () => timer.IsRunning);
                    Assert.Contains("_roundNum \"" + round + "\"", shown);
                    Assert.Contains("_playersInitializer/_playerViews0/Nickname \"" + opponent + "\"", shown);
                    string letters = string.Concat(Regex.Matches(shown, Tile + @"\d+ ""([A-Z])""").Select(m => m.Groups[1].Value));

                    // The longest word of the tiles (the round's word) beats whatever the opponent finds.
                    string right = _dictionary.Where(w => Fits(w, letters)).OrderByDescending(w => w.Length).First();
                    Submit(host, right);
                    shown = StartTests.WaitFor(host, "CorrectEffect/Ghosts0/_text \"" + right[0] + "\"", 5);
                    Assert.Matches("CorrectEffect/EffectText \".+\"", shown);
                    Match accepted = _server.WaitLogged("-> " + player + @" WordAccepted \{""GameId"":""\w+"",""PlayerId"":""" + player
                        + @""",""Word"":""" + right + @""",""CurrentScore"":(\d+),""TotalScore"":(\d+)");
                    Assert.Equal(total + int.Parse(accepted.Groups[1].Value), int.Parse(accepted.Groups[2].Value));
                    total = int.Parse(accepted.Groups[2].Value);
                    StartTests.WaitFor(host, "_currentPlayer/ScoreUpdater/_total \"" + total + "\"", 5);

                    if (round == 1)
                    {
                        string wrong = Enumerable.Range(3, letters.Length - 2).Select(n => letters.Substring(0, n))
                            .Concat(Enumerable.Range(3, letters.Length - 2).Select(n => new string(letters.Reverse().Take(n).ToArray())))
                            .First(w => !_dictionary.Contains(w));
                        Submit(host, wrong);
                        shown = StartTests.WaitMatch(host, "IncorrectEffect/EffectText \"(Wrong!|No such word!|Try again!)\"", 5);
                        Assert.Contains("IncorrectEffect/Ghosts0/_text \"" + wrong[0] + "\"", shown);
                        _server.WaitLogged("-> " + player + @" WordRejected \{[^}]*""Word"":""" + wrong + @"""");

                        Submit(host, right);
                        _server.WaitLogged("-> " + player + @" WordRejected \{[^}]*""Word"":""" + right + @"""");
                        Assert.Equal(2, Regex.Matches(_server.Log, "<- " + player + @" SubmitWord \{[^}]*""Word"":""" + right + @"""").Count);
                        Assert.Contains("_currentPlayer/ScoreUpdater/_total \"" + total + "\"", host.Execute("show"));

                        // The opponent's progress: its last word's letters and its score.
                        StartTests.WaitMatch(host, @"_playerViews0/ScoreUpdater/_total ""[1-9]\d*""", 20);
                        Assert.Contains("_playerViews0/WordController/Chars0/_charText", host.Execute("show"));
                    }

                    shown = StartTests.WaitFor(host, "_roundNumText \"Round " + round + " of 3\"", 40);
                    Assert.Contains("screen _resultCanvas", shown);
                    Assert.Contains("_wordInfoes" + (round - 1) + "/_wordText \"" + right + "\"", shown);
                    Assert.Contains("_totalScoreText \"" + total + "\"", shown);
                    // The game result's views stay hidden until the game's result.
                    Assert.DoesNotContain("_backButton", shown);
                    Assert.DoesNotContain("_repeatButton", shown);
                }

                // The game's result: the winner's prize is the pool of both bets, counted up as the coins land.
                shown = StartTests.WaitFor(host, "_playerViews0/PrizeView/_prizeAmountText \"200\"", 30);
                Assert.Contains("_gameResultController/_gameViewAnimationHelper/_playerViews0/Nickname \"You\"", shown);
                Assert.Contains("_gameResultController/_gameViewAnimationHelper/_playerViews1/Nickname \"" + opponent + "\"", shown);
                Assert.Contains("_playerViews1/PrizeView/_prizeAmountText \"0\"", shown);
                Assert.DoesNotContain("_roundNumText", shown);
                // Once the prize is counted, the bottom panel with the rematch while its countdown runs.
                shown = StartTests.WaitFor(host, "button _repeatButton", 5);
                Assert.Contains("button _bottomPanelAnimation/_backButton", shown);

                // Revenge: the same opponent is asked for and met again in a new game.
                string game = Regex.Matches(_server.Log, "-> " + player + @" WordAccepted \{""GameId"":""(\w+)""").Last().Groups[1].Value;
                Assert.Equal("clicked _repeatButton", host.Execute("click _repeatButton"));
                shown = StartTests.WaitFor(host, "screen _replayCanvas", 5);
                Assert.Contains("_players1/_nicknameText \"" + opponent + "\"", shown);
                _server.WaitLogged("<- " + player + @" SearchPlayersRequest \{[^}]*""GameId"":""" + game + @"""");
                shown = StartTests.WaitMatch(host, Tile + @"\d+ ""[A-Z]""", 40, () => timer.IsRunning);
                Assert.Contains("_roundNum \"1\"", shown);
                Assert.Contains("_playersInitializer/_playerViews0/Nickname \"" + opponent + "\"", shown);
            }
            finally
            {
                host.Stop();
            }
        }

        // The player picks the playoff arena (the carousel's last), reads its rules with the gem reward, is seated in
        // the bracket with seven stand-in opponents and wins the quarter-final, the semi-final and the final with the
        // longest word of the tiles: the playoff panel names the stage and the prize, the playoff result screen follows
        // each game. A restart after the quarter-final restores the bracket, one during the semi-final its game. The
        // player wins the prize, the eight entry fees, in gems.
        [Fact]
        public void ThePlayerWinsThePlayoffFromTheLobbyThroughARestart()
        {
            var host = StartTests.StartInLobby();
            try
            {
                host.Execute("click GameView(Clone)#7/_pressHandler");
                string shown = host.Execute("show");
                Assert.Contains("_betAmountText \"10\"", shown);
                Assert.Contains("_betHardRewardGO \"GEMS\"", shown);
                host.Execute("click _arenaRulesDialog/ConfirmButton");
                shown = StartTests.WaitFor(host, "_playoffPlayersPair3/Second/_nickname \"", 20);
                Assert.Contains("screen _playoffSearchCanvas", shown);
                Assert.Contains("_playoffPlayersPair0/First/_nickname \"You\"", shown);
                Assert.Contains("_resultPrizeController/_prizeAmountText \"80\"", shown);

                string[] stages = { "Quarter-final", "Semi-final", "Final" };
                string[] results = { "You made it to the semi-final!", "You made it to the final!" };
                for (int stage = 0; stage < 3; stage++)
                {
                    var timer = host.SceneContainer.Resolve<GameTimer>();
                    shown = StartTests.WaitMatch(host, Tile + @"\d+ ""[A-Z]""", 40, () => timer.IsRunning);
                    Assert.Contains("_tourNumberText \"" + stages[stage] + "\"", shown);
                    Assert.Contains("_panelGO/_prizeAmountText \"80\"", shown);
                    string opponent = Regex.Match(shown, "_playersInitializer/_playerViews0/Nickname \"(.+)\"").Groups[1].Value;
                    string letters = string.Concat(Regex.Matches(shown, Tile + @"\d+ ""([A-Z])""").Select(m => m.Groups[1].Value));
                    Submit(host, _dictionary.Where(w => Fits(w, letters)).OrderByDescending(w => w.Length).First());
                    // The player's word takes the lead: the extra point's badge marks the player (in the quarter-final
                    // the opponent's view not, then the round result's row); a restart then restores the semi-final.
                    StartTests.WaitUntil(host, () => Badge(host, "_currentPlayer/ExtraPointController"), 5);
                    if (stage == 0)
                    {
                        Assert.False(Badge(host, "_playersInitializer/_playerViews0/ExtraPointController"));
                        shown = StartTests.WaitFor(host, "_roundNumText", 20);
                        Assert.Contains("_playerRoundStatView0/_nickname \"You\"", shown);
                        Assert.True(Badge(host, "_playerRoundStatView0/_extraPointController"));
                        Assert.False(Badge(host, "_playerRoundStatView1/_extraPointController"));
                    }
                    if (stage == 1)
                    {
                        SceneManager.LoadSceneAsync(0);
                        host.RunFrames(1);
                        StartTests.WaitFor(host, "screen _gameCanvas", 20);
                    }
                    shown = StartTests.WaitFor(host, "_gameViewAnimationHelper/_playerViews1/Nickname \"" + opponent + "\"", 40);
                    Assert.Contains("_gameViewAnimationHelper/_playerViews0/Nickname \"You\"", shown);
                    if (stage == 0)
                    {
                        // The playoff result marks the player, who ended the round holding the extra point.
                        Assert.True(Badge(host, "_gameViewAnimationHelper/_playerViews0/_extraPointController"));
                        Assert.False(Badge(host, "_gameViewAnimationHelper/_playerViews1/_extraPointController"));
                    }
                    if (stage < 2)
                    {
                        // The description follows the views a second later.
                        StartTests.WaitFor(host, "_playerResultDescriptionText \"" + results[stage] + "\"", 5);
                    }
                    if (stage == 0)
                    {
                        SceneManager.LoadSceneAsync(0);
                        host.RunFrames(1);
                        shown = StartTests.WaitFor(host, "_playoffPlayersPair4/First/_nickname \"You\"", 20);
                        Assert.Contains("screen _playoffSearchCanvas", shown);
                    }
                }

                // The final's pair, the player first, and the prize counted out to the winner.
                StartTests.WaitFor(host, "PlayoffSearchOpponentsController/_shareButton", 20);
                Assert.Contains("_playoffPlayersPair6/First/_nickname \"You\"", host.Execute("show"));
                host.Execute("click PlayoffSearchOpponentsController/_backButton");
                // 20 gems, less the entry fee of 10, with the prize of 80 and the 5 of level 2 that the wins bring.
                StartTests.WaitFor(host, "_hardValueController/_text \"95\"", 10);
            }
            finally
            {
                host.Stop();
            }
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
            shown = host.Execute("show");
            for (int i = 0; i < word.Length; i++)
            {
                Assert.Contains("_wordController/_parent/Char" + i + " \"" + word[i] + "\"", shown);
            }
            string enter = Regex.Match(shown, Tile + @"(\d+) ""ENTER""").Groups[1].Value;
            Assert.Equal("tapped " + Tile + enter, host.Execute("tap " + Tile + enter));
        }

        // The badge has no click handler: shown, clicking it finds nothing to click; hidden, it is not clickable.
        private static bool Badge(GameHost host, string controller)
        {
            return host.Execute("click " + controller + "/_extraPointGO").StartsWith("nothing to click");
        }

        private static bool Fits(string word, string letters)
        {
            string left = letters;
            foreach (char c in word)
            {
                int i = left.IndexOf(c);
                if (i < 0)
                {
                    return false;
                }
                left = left.Remove(i, 1);
            }
            return true;
        }

    }
}
