using System.Linq;
using System.Text.RegularExpressions;
using Assets.Scripts.Domain;
using Assets.Scripts.Scenes.MainGame;
using Host;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The letter board of a real round (a search in the first arena against the stand-in opponents): taps build the
    /// word, a tap on a used letter gives it back, and letters and the word score by the round part.
    /// </summary>
    [Collection("server")]
    public class BoardTests
    {
        private const string Row = "_charSetController/_parent/Char";
        private const string Cells = "_wordController/_parent/Char";

        // The server stand-in the game is pointed at.
        public BoardTests(StandInServer server)
        {
        }

        [Fact]
        public void TappingLettersBuildsTheWordAndATapOnAUsedLetterReturnsIt()
        {
            var host = new GameHost();
            try
            {
                string letters = StartRound(host);
                var word = host.SceneContainer.Resolve<WordController>();

                host.Execute("tap " + Row + "0");
                host.Execute("tap " + Row + "1");
                Assert.Equal(letters.Substring(0, 2), word.CurrentWord);
                Assert.DoesNotContain("ENTER", host.Execute("show"));

                // The third letter (the least a word has) turns its emptied tile into the enter key.
                host.Execute("tap " + Row + "2");
                string shown = host.Execute("show");
                Assert.Equal(letters.Substring(0, 3), word.CurrentWord);
                Assert.Contains(Row + "2 \"ENTER\"", shown);
                Assert.DoesNotMatch(Regex.Escape(Row) + "[01] \"", shown);

                // A tap on the second letter of the word puts it back on its tile; two letters make no word to enter.
                host.Execute("tap " + Cells + "1");
                shown = host.Execute("show");
                Assert.Equal(letters.Substring(0, 1) + letters.Substring(2, 1), word.CurrentWord);
                Assert.Contains(Row + "1 \"" + letters[1] + "\"", shown);
                Assert.DoesNotContain("ENTER", shown);
            }
            finally
            {
                host.Stop();
            }
        }

        [Fact]
        public void LettersAndTheWordScoreByTheRoundPart()
        {
            var host = new GameHost();
            try
            {
                string letters = StartRound(host);
                var scores = host.SceneContainer.Resolve<ICharScoreProvider>();
                var timer = host.SceneContainer.Resolve<GameTimer>();
                // A score per letter per language, in either case; an unknown language counts as English, a letter
                // outside the language as 0.
                Assert.Equal(10, scores.GetScore("en", 'q'));
                Assert.Equal(10, scores.GetScore("ru", 'ф'));
                Assert.Equal(10, scores.GetScore("xx", 'Q'));
                Assert.Equal(0, scores.GetScore("en", 'Ж'));

                host.Execute("tap " + Row + "0");
                host.Execute("tap " + Row + "1");
                host.Execute("tap " + Row + "2");
                int wordScore = letters.Take(3).Sum(c => scores.GetScore("en", c));
                StartTests.WaitUntil(host, () => ScoresAre(host, letters, wordScore, 3), 5);
                Assert.Equal(RoundPart.Start, timer.Part);

                for (int i = 0; i < 40 && timer.Part != RoundPart.Middle; i++)
                {
                    host.Wait(0.5f);
                }
                // The tiles take their new score one after another.
                StartTests.WaitUntil(host, () => ScoresAre(host, letters, wordScore, 2), 5);
                Assert.Equal(RoundPart.Middle, timer.Part);
            }
            finally
            {
                host.Stop();
            }
        }

        // Whether the word's score and the score of each tile after it show their letters' scores times the factor.
        private static bool ScoresAre(GameHost host, string letters, int wordScore, int factor)
        {
            var scores = host.SceneContainer.Resolve<ICharScoreProvider>();
            Transform row = host.SceneContainer.Resolve<CharSetController>().transform.Find("_parent");
            return host.Execute("show").Contains("WordScoreCounter/_text \"" + wordScore * factor + "\"")
                && Enumerable.Range(3, letters.Length - 3).All(i => (scores.GetScore("en", letters[i]) * factor).ToString()
                    == row.Find("Char" + i).GetComponentsInChildren<TMP_Text>(true).First(t => t.name == "_scoreText").text);
        }

        // Starts the app, searches a game in the first arena and waits until its first round runs; returns the
        // letters of the row in order.
        private static string StartRound(GameHost host)
        {
            host.Start();
            // The play button ignores clicks until the arenas have come, which fill the carousel.
            StartTests.WaitFor(host, "button GameView(Clone)/_pressHandler", 30);
            host.Execute("click CarouselPlayButton/_button");
            var timer = host.SceneContainer.Resolve<GameTimer>();
            for (int i = 0; i < 60 && !timer.IsRunning; i++)
            {
                host.Wait(0.5f);
            }
            Assert.True(timer.IsRunning, "no round started:\n" + host.Execute("show"));
            string tile = Regex.Escape(Row) + "\\d \"(.)\"";
            MatchCollection tiles = Regex.Matches(StartTests.WaitMatch(host, tile, 5), tile);
            return string.Concat(tiles.Select(m => m.Groups[1].Value));
        }
    }
}
