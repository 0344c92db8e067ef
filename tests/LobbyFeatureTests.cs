/*
 * Drives the lobby through a GameHost started by StartTests.StartInLobby against the shared
 * StandInServer, acting with host commands such as click, back and show and waiting on the
 * returned screen text, and always stops the host in finally. Each test covers one lobby job: the
 * popup queue's order, a daily quest reward taken once as counted in the server's log, and the
 * leaderboard's period requests as seen through Unity's log callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Network;
using Assets.Scripts.Scenes.Lobby;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit runs the classes of one collection one after another and hands each the same
    /// StandInServer fixture through the constructor.
    /// </summary>
    [Collection("server")]
    public class LobbyFeatureTests
    {
        private readonly StandInServer _server;

        public LobbyFeatureTests(StandInServer server)
        {
            _server = server;
        }

        [Fact]
        public void ThePopupQueueShowsOneDialogAtATimeInOrder()
        {
            var host = StartTests.StartInLobby();
            try
            {
                var queue = host.SceneContainer.Resolve<PopupQueueController>();
                // The level-up is queued before the achievement, so it is the dialog shown first
                // while the achievement waits behind it.
                queue.EnqueueLevelUp(new LevelUpDto
                {
                    PrevLevel = 1,
                    NewLevel = 2,
                    Reward = new ConsumableResource { Counts = new[] { new StackCount { Type = ShopItemType.Coins, Count = 100 } } }
                });
                // A completed achievement with its current amount at its goal, enough for the
                // new-achievement dialog.
                queue.EnqueueAchievement(new UserAchievement { Id = "achievement_game_s", TitleId = "achievement_game_s", GoalAmount = 1, CurrentAmount = 1, Completed = true });

                string shown = StartTests.WaitFor(host, "dialog _levelUpDialog", 5);
                Assert.DoesNotContain("dialog _newAchievementDialog", shown);

                // Confirming the level-up is what lets the queue move on to the achievement.
                Assert.StartsWith("clicked", host.Execute("click _levelUpDialog/ConfirmButton"));
                shown = StartTests.WaitFor(host, "dialog _newAchievementDialog", 5);
                Assert.DoesNotContain("dialog _levelUpDialog", shown);

                // Two level-ups share the dialog: back closes each in turn, and the second shows its own amounts.
                LevelUpDto LevelUp(int level, ShopItemType type, int count) => new LevelUpDto
                {
                    PrevLevel = level - 1,
                    NewLevel = level,
                    Reward = new ConsumableResource { Counts = new[] { new StackCount { Type = type, Count = count } } }
                };
                // Level 3 pays 300 coins and level 4 pays 5 gems, so the level 4 dialog must show
                // 0 coins and 5 gems rather than the amounts left from level 3.
                queue.EnqueueLevelUp(LevelUp(3, ShopItemType.Coins, 300));
                queue.EnqueueLevelUp(LevelUp(4, ShopItemType.Gems, 5));
                // This back closes the achievement dialog still open from before, which lets the
                // level 3 popup show.
                host.Execute("back");
                StartTests.WaitFor(host, "_levelUpDialog/_softText \"300\"", 5);
                host.Execute("back");
                shown = StartTests.WaitFor(host, "_levelUpDialog/_levelText \"4\"", 5);
                Assert.Contains("_levelUpDialog/_softText \"0\"", shown);
                Assert.Contains("_levelUpDialog/_hardText \"5\"", shown);
                host.Execute("back");
                // After the third back no level-up dialog may remain.
                StartTests.WaitUntil(host, () => !host.Execute("show").Contains("dialog _levelUpDialog"), 5);
            }
            finally
            {
                host.Stop();
            }
        }

        [Fact]
        public void AQuestRewardIsTakenOnce()
        {
            var host = StartTests.StartInLobby();
            try
            {
                // The stand-in draws three of its ten daily quests at random; the quest done by the cheapest real action
                // (watching a video) is set on the second card instead.
                string player = host.SceneContainer.Resolve<IAuthService>().Token;
                _server.Admin("quests", "{\"PlayerId\":\"" + player + "\",\"Daily\":[\"daily_play_3\",\"daily_video_1\",\"daily_chat_1\"]}");
                host.Execute("click _lobbyCanvas/_openButton");
                string shown = StartTests.WaitFor(host, "_dailyQuestCards2/_inProgressView/_titleText", 10);
                // FindCard gives -1 when no in-progress card has the title; the assert's message
                // then lists every title shown.
                int card = FindCard(shown, "Watch videos");
                Assert.True(card >= 0, "no video quest among: " + string.Join(", ", Regex.Matches(shown, "_titleText \"([^\"]*)\"").Select(m => m.Groups[1].Value)));
                host.Execute("click QuestsController/_closeButton");
                // Watching the video takes coins from 1000 to 1200 and also completes the video
                // quest.
                Assert.StartsWith("clicked", host.Execute("click CoinsForVideoController/_claimButton"));
                StartTests.WaitFor(host, "_softValueController/_text \"1200\"", 10);

                host.Execute("click _lobbyCanvas/_openButton");
                string take = $"_dailyQuestCards{card}/_completeView/_takeRewardButton";
                StartTests.WaitFor(host, take, 10);
                // A second press before the answer asks for nothing more.
                Assert.StartsWith("clicked", host.Execute("click " + take));
                Assert.StartsWith("clicked", host.Execute("click " + take));
                StartTests.WaitFor(host, $"_dailyQuestCards{card}/_rewardTakenView", 10);
                host.Execute("click QuestsController/_closeButton");
                // The quest's reward adds another 200 coins, from 1200 to 1400.
                StartTests.WaitFor(host, "_softValueController/_text \"1400\"", 10);

                // Opened again, the card comes back as taken from the server, with nothing to press.
                host.Execute("click _lobbyCanvas/_openButton");
                shown = StartTests.WaitFor(host, $"_dailyQuestCards{card}/_rewardTakenView", 10);
                Assert.DoesNotContain(take, shown);

                // The server's log reaches the test through its output pipe, a moment after the request.
                string[] takes = new string[0];
                // Polls at most 20 times at 0.25 s, about 5 s, and stops as soon as one take line
                // carries the player's token.
                for (int i = 0; i < 20 && takes.Count(l => l.Contains(player)) == 0; i++)
                {
                    host.Wait(0.25f);
                    takes = _server.Log.Split('\n').Where(l => l.Contains("quest/daily/take")).ToArray();
                }
                // Exactly one take request for this player passes; on failure the message prints
                // the token and every take line.
                Assert.True(takes.Count(l => l.Contains(player)) == 1, player + "\n" + string.Join("\n", takes));
            }
            finally
            {
                host.Stop();
            }
        }

        [Fact]
        public void SwitchingTheLeaderboardPeriodAsksForThatPeriod()
        {
            var host = StartTests.StartInLobby();
            // Holds the period of each leaderboard request in order, and the text of any error
            // log, so an error breaks the expected sequence.
            var requests = new List<string>();
            int answers = 0;
            Application.LogCallback log = (text, stack, type) =>
            {
                if (text.StartsWith("Full Url") && text.Contains("/leaderboard?"))
                {
                    requests.Add(Regex.Match(text, "period=(\\w+)").Groups[1].Value);
                }
                if (text.StartsWith("GameWebRequest: received from") && text.Contains("/leaderboard?"))
                {
                    answers++;
                }
                if (type == LogType.Error)
                {
                    requests.Add(text);
                }
            };
            // The handler is removed in finally so that it outlives neither this test nor a
            // failure.
            Application.logMessageReceived += log;
            try
            {
                // Closed and opened again before the board has come, the screen asks twice; each answer is cached under
                // its own request, with no error.
                host.Execute("click _leaderboardsButton");
                host.Execute("back");
                host.Execute("click _leaderboardsButton");
                StartTests.WaitFor(host, "_playerEntryView/_nameText \"You\"", 10);
                // Opening the screen twice before the first answer must bring two answers, one per
                // request.
                StartTests.WaitUntil(host, () => answers == 2, 10);
                Assert.StartsWith("clicked", host.Execute("click _dayButton"));
                // The period buttons stay locked until the day's board has come.
                Assert.StartsWith("not clickable", host.Execute("click _weekButton"));
                StartTests.WaitFor(host, "button _weekButton", 5);
                Assert.StartsWith("clicked", host.Execute("click _weekButton"));
                // Four entries are expected: two "all" from the two openings, then "day" and
                // "week".
                StartTests.WaitUntil(host, () => requests.Count == 4, 5);

                Assert.Equal(new[] { "all", "all", "day", "week" }, requests);
                StartTests.WaitFor(host, "button _allButton", 5);
            }
            finally
            {
                Application.logMessageReceived -= log;
                host.Stop();
            }
        }

        private static int FindCard(string shown, string title)
        {
            // The card index is a single digit, so this matches cards 0 to 9 only.
            Match m = Regex.Match(shown, $"_dailyQuestCards(\\d)/_inProgressView/_titleText \"{title}\"");
            return m.Success ? int.Parse(m.Groups[1].Value) : -1;
        }
    }
}
