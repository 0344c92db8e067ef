/*
 * Drives the profile, social, settings, language, audio and arena-rules features of a running game
 * through a host that takes text commands and answers with the screen's state as text. Each test
 * starts the host in the lobby and stops it in finally, and also undoes anything it hooked or
 * changed statically, such as log handlers, SDK flags and friend lists. Outcomes are read from the
 * screen text, from the server's request log, and from Unity log lines captured through
 * Application.logMessageReceived. Where a test needs new server state, it changes it through the
 * server's Admin call and reloads scene 0 so the app starts again and fetches it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Scripts.Network;
using Facebook.Unity;
using Host;
using I2.Loc;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests in one xUnit collection run one at a time and get the same server instance, so its log
    /// and players carry over from test to test.
    /// </summary>
    [Collection("server")]
    public class ProfileJobsTests
    {
        /// <summary>
        /// The server the app talks to: Log accumulates the text of the requests it received, and
        /// Admin changes a player's state directly.
        /// </summary>
        private readonly StandInServer _server;

        public ProfileJobsTests(StandInServer server)
        {
            _server = server;
        }

        // A profile without a nickname opens the name dialog: an empty or short name cannot be confirmed; a name is
        // sent and shown in the lobby.
        [Fact]
        public void APlayerWithoutANicknameEntersOneAndAnEmptyOrShortNameIsRefused()
        {
            var host = StartTests.StartInLobby();
            try
            {
                // Later checks on the log look only at text after this offset; otherwise a
                // nickname request from an earlier test in the shared log would fail the
                // DoesNotContain below.
                int logStart = _server.Log.Length;
                // The server names its guests "Guest..."; its switch clears the name, and the profile dialog's request
                // brings the profile without one.
                _server.Admin("nickname", "{\"PlayerId\":\"" + host.SceneContainer.Resolve<IAuthService>().Token + "\",\"NickName\":\"\"}");
                host.Execute("click ProfileController/_getButton");
                StartTests.WaitFor(host, "dialog _enterNameDialog", 5);
                // With the field still empty, the confirm button is reported as not clickable.
                Assert.StartsWith("not clickable", host.Execute("click _enterNameDialog/ConfirmButton"));
                // Two characters are too short, so confirm stays refused.
                host.Execute("type _enterNameDialog/_inputField ab");
                Assert.StartsWith("not clickable", host.Execute("click _enterNameDialog/ConfirmButton"));
                // "Bob" is typed and then the field is typed with no text; confirm is refused
                // after that, so a valid name typed earlier does not leave the button enabled.
                host.Execute("type _enterNameDialog/_inputField Bob");
                host.Execute("type _enterNameDialog/_inputField");
                Assert.StartsWith("not clickable", host.Execute("click _enterNameDialog/ConfirmButton"));
                // The half-second wait gives a refused confirm time to act; the dialog must still
                // be open and no /user/nickname request may appear in this test's part of the log.
                host.Wait(0.5f);
                Assert.Contains("dialog _enterNameDialog", host.Execute("show"));
                Assert.DoesNotContain("/user/nickname", _server.Log.Substring(logStart));

                host.Execute("type _enterNameDialog/_inputField Bobby");
                // WaitFor rather than an immediate click, since the button may take a frame to
                // become clickable after the text changes.
                StartTests.WaitFor(host, "button _enterNameDialog/ConfirmButton", 5);
                Assert.StartsWith("clicked", host.Execute("click _enterNameDialog/ConfirmButton"));
                // The accepted name reaches both the lobby avatar and the body of the request the
                // server logged.
                StartTests.WaitFor(host, "_lobbyController/_avatar/_nameText \"Bobby\"", 10);
                Assert.Contains("\"nickname\":\"Bobby\"", _server.Log);
            }
            finally
            {
                host.Stop();
            }
        }

        [Fact]
        public void TheProfileShowsStatisticsAndTheLatestAchievement()
        {
            var host = StartTests.StartInLobby();
            try
            {
                // Watching a video earns the first video achievement.
                host.Execute("click CoinsForVideoController/_claimButton");
                // 1200 is the starting 1000 coins plus the 200 one video pays.
                StartTests.WaitFor(host, "_softValueController/_text \"1200\"", 10);
                host.Execute("click ProfileController/_getButton");
                string shown = StartTests.WaitFor(host, "dialog _profileDialog", 10);
                Assert.Contains("text TotalWins \"0\"", shown);
                // Only the latest achievement is listed: index 0 holds Viewer and there is no
                // index 1.
                Assert.Contains("_achievementViews0/_titleText \"Viewer\"", shown);
                Assert.DoesNotContain("_achievementViews1/_titleText", shown);

                // Closing it offers to connect an account.
                host.Execute("click _profileDialog/CloseButton");
                StartTests.WaitFor(host, "dialog _connectFacebookDialog", 5);
            }
            finally
            {
                host.Stop();
            }
        }

        [Fact]
        public void TheAchievementsDialogShowsATooltipAndSharesAScreenshot()
        {
            var host = StartTests.StartInLobby();
            // Every Unity log line is collected; the screenshot share is observed only as a log
            // line starting with "ShareSheet.ShareScreenshot".
            var lines = new List<string>();
            Application.LogCallback log = (text, stack, type) => lines.Add(text);
            Application.logMessageReceived += log;
            try
            {
                host.Execute("click _userAchievementsController/_openButton");
                string shown = StartTests.WaitFor(host, "dialog _achievementsDialog", 10);
                Assert.Contains("_gradedAchievementViews0/_titleText \"Newcomer\"", shown);
                Assert.Contains("_titleText \"Big Word\"", shown);
                Assert.DoesNotContain("_tooltipView/_text", shown);
                Assert.StartsWith("clicked", host.Execute("click _gradedAchievementViews0/_button"));
                // The expected text ends partway through the tooltip, so the match covers its
                // opening markup and the achievement title.
                StartTests.WaitFor(host, "_tooltipView/_text \"<size=50><color=#0000C2>Newcomer", 5);
                host.Execute("click _achievementsDialog/_shareButton");
                StartTests.WaitUntil(host, () => lines.Any(l => l.StartsWith("ShareSheet.ShareScreenshot")), 5);
            }
            finally
            {
                // Application.logMessageReceived is static, so the handler is removed here or it
                // would keep adding to this list during later tests.
                Application.logMessageReceived -= log;
                host.Stop();
            }
        }

        [Fact]
        public void SwitchingTheLeaderboardTypeAsksForCoins()
        {
            var host = StartTests.StartInLobby();
            var types = new List<string>();
            // Only leaderboard request URLs are counted; each is classed as coin when it has
            // type=coin and otherwise as intel, which records the order of the types asked for.
            Application.LogCallback log = (text, stack, type) =>
            {
                if (text.StartsWith("Full Url") && text.Contains("/leaderboard?"))
                {
                    types.Add(text.Contains("type=coin") ? "coin" : "intel");
                }
            };
            Application.logMessageReceived += log;
            try
            {
                host.Execute("click _leaderboardsButton");
                string shown = StartTests.WaitFor(host, "_playerEntryView/_nameText \"You\"", 10);
                // The player's own place reads as the list's.
                string place = Regex.Match(shown, "_playerEntryView/_placeText \"(\\d+)\"").Groups[1].Value;
                // The capture holds the row's object name with its optional clone suffix, for
                // example "LeaderboardEntryView(Clone)#3", so that same row's place text can be
                // checked against the player's own entry.
                string entry = Regex.Match(shown, @"(LeaderboardEntryView\(Clone\)(#\d+)?)/_nameText ""You""").Groups[1].Value;
                Assert.Contains(entry + "/_placeText \"" + place + "\"", shown);
                Assert.StartsWith("clicked", host.Execute("click _statisticTypeSwitch/_clickArea"));
                // Exactly two requests: opening asked for intel, the switch for coin.
                StartTests.WaitUntil(host, () => types.Count == 2, 5);
                Assert.Equal(new[] { "intel", "coin" }, types);
            }
            finally
            {
                Application.logMessageReceived -= log;
                host.Stop();
            }
        }

        [Fact]
        public void AQuestIsChangedOnceAndTheHelpOpens()
        {
            var host = StartTests.StartInLobby();
            try
            {
                host.Execute("click _lobbyCanvas/_openButton");
                // Waiting for card 2's title means the daily cards up to index 2 are on screen.
                string shown = StartTests.WaitFor(host, "_dailyQuestCards2/_inProgressView/_titleText", 10);
                Assert.Contains("_weeklyQuestView/_progressStatusText \"0 / 10\"", shown);
                string title = Title(shown, 1);
                host.Execute("click _dailyQuestCards1/_changeButton");
                // Title returns null until the card's line appears, and the pattern test is false
                // for null; the wait ends once card 1 shows a different title line.
                StartTests.WaitUntil(host, () => Title(shown = host.Execute("show"), 1) is string changed && changed != title, 10);
                // A changed card loses its change button, while the untouched card 0 keeps its
                // own.
                Assert.DoesNotContain("_dailyQuestCards1/_changeButton", shown);
                Assert.Contains("_dailyQuestCards0/_changeButton", shown);

                host.Execute("click QuestsController/_helpButton");
                StartTests.WaitFor(host, "dialog _questHelpDialog", 5);
            }
            finally
            {
                host.Stop();
            }
        }

        [Fact]
        public void FacebookAndGoogleConnectAndDisconnectFromTheButtons()
        {
            var host = StartTests.StartInLobby();
            try
            {
                // A cancelled login asks the server nothing and leaves the connect button.
                FacebookSdk.CancelNextLogin = true;
                host.Execute("call SettingsDialogView Show");
                StartTests.WaitFor(host, "button SocialBindingButtonsController/_buttonBindFacebook", 5);
                host.Execute("click SocialBindingButtonsController/_buttonBindFacebook");
                StartTests.WaitUntil(host, () => !FacebookSdk.CancelNextLogin, 5);
                Assert.DoesNotContain("\"authNetwork\":\"Facebook\"", _server.Log);
                Assert.Contains("button SocialBindingButtonsController/_buttonBindFacebook", host.Execute("show"));

                host.Execute("click SocialBindingButtonsController/_buttonBindFacebook");
                // A completed login shows up as a server request naming Facebook as the auth
                // network.
                WaitForLog("\"authNetwork\":\"Facebook\"", host);
                // Each login and logout closes the settings dialog, when the server's answer comes.
                StartTests.WaitUntil(host, () => !host.Execute("show").Contains("dialog SettingsDialogView"), 5);
                host.Execute("call SettingsDialogView Show");
                // After the reload of the dialog, the bind button has turned into the unbind
                // button.
                StartTests.WaitFor(host, "_buttonUnbindFacebook", 5);
                host.Execute("click SocialBindingButtonsController/_buttonUnbindFacebook");
                StartTests.WaitUntil(host, () => !host.Execute("show").Contains("dialog SettingsDialogView"), 5);
                host.Execute("call SettingsDialogView Show");
                StartTests.WaitFor(host, "_buttonBindFacebook", 5);

                host.Execute("call SettingsDialogView Show");
                StartTests.WaitFor(host, "button SocialBindingButtonsController/_buttonBindGoogle", 5);
                host.Execute("click SocialBindingButtonsController/_buttonBindGoogle");
                WaitForLog("\"authNetwork\":\"Google\"", host);
                StartTests.WaitUntil(host, () => !host.Execute("show").Contains("dialog SettingsDialogView"), 5);
                host.Execute("call SettingsDialogView Show");
                StartTests.WaitFor(host, "_buttonUnbindGoogle", 5);
                host.Execute("click SocialBindingButtonsController/_buttonUnbindGoogle");
                StartTests.WaitUntil(host, () => !host.Execute("show").Contains("dialog SettingsDialogView"), 5);
                host.Execute("call SettingsDialogView Show");
                StartTests.WaitFor(host, "_buttonBindGoogle", 5);
            }
            finally
            {
                // Reset in finally so that a test failing before the click does not leave the next
                // login in a later test cancelled.
                FacebookSdk.CancelNextLogin = false;
                host.Stop();
            }
        }

        [Fact]
        public void AnInviteIsShared()
        {
            var host = StartTests.StartInLobby();
            var lines = new List<string>();
            Application.LogCallback log = (text, stack, type) => lines.Add(text);
            Application.logMessageReceived += log;
            try
            {
                host.Execute("click ShareInviteFriendsController/_showInviteDialogButton");
                // The invite is seen only as a logged text share whose text contains "Let's play".
                StartTests.WaitUntil(host, () => lines.Any(l => l.StartsWith("ShareSheet.ShareText") && l.Contains("Let's play")), 5);
            }
            finally
            {
                Application.logMessageReceived -= log;
                host.Stop();
            }
        }

        // The invite button shows only to a Facebook player at level 2: it lists the invitable friends with the first
        // three selected, and the confirm sends the invite to the selected ones.
        [Fact]
        public void AFacebookPlayerAtLevelTwoInvitesFriends()
        {
            var host = StartTests.StartInLobby();
            var lines = new List<string>();
            Application.LogCallback log = (text, stack, type) => lines.Add(text);
            Application.logMessageReceived += log;
            // The SDK's static list of invitable friends is filled in this order; finally clears
            // it for other tests.
            foreach (string name in new[] { "Ann", "Ben", "Cid", "Dan" })
            {
                FacebookSdk.InvitableFriends.Add(new InvitableFriend { Id = "fb-" + name, Name = name });
            }
            try
            {
                var auth = host.SceneContainer.Resolve<IAuthService>();
                host.Execute("call SettingsDialogView Show");
                StartTests.WaitFor(host, "button SocialBindingButtonsController/_buttonBindFacebook", 5);
                host.Execute("click SocialBindingButtonsController/_buttonBindFacebook");
                StartTests.WaitUntil(host, () => auth.IsFacebookBound, 10);
                // The two-second wait gives the button time to appear; at level 1 it must still be
                // absent after binding.
                host.Wait(2);
                Assert.DoesNotContain("button InviteFriendsController/_showInviteDialogButton", host.Execute("show"));

                // Level 2 on the server, then the app starts again.
                _server.Admin("exp", "{\"PlayerId\":\"" + auth.Token + "\",\"Exp\":100}");
                SceneManager.LoadSceneAsync(0);
                host.RunFrames(1);
                StartTests.WaitFor(host, "button InviteFriendsController/_showInviteDialogButton", 30);
                host.Execute("click InviteFriendsController/_showInviteDialogButton");
                // Entries are named without a suffix for the first and #2, #3, #4 after it, so
                // seeing #4 means all four friends are listed.
                string shown = StartTests.WaitFor(host, "FriendEntryView(Clone)#4/_nameText \"Dan\"", 5);
                Assert.Contains("dialog _inviteFriendsDialog", shown);
                Assert.Contains("FriendEntryView(Clone)/_nameText \"Ann\"", shown);
                Assert.Contains("FriendEntryView(Clone)#4/_nameText \"Dan\"", shown);
                // #3 on and #4 off mark the edge of the default selection: the first three
                // friends.
                Assert.Contains("FriendEntryView(Clone)#3/_selectedToggle on", shown);
                Assert.Contains("FriendEntryView(Clone)#4/_selectedToggle off", shown);
                host.Execute("click _inviteFriendsDialog/ConfirmButton");
                // The confirm logs one app request whose ids follow the list order and leave out
                // the unselected Dan.
                Assert.Contains(lines, l => l.StartsWith("FacebookSdk.AppRequest") && l.EndsWith(" to fb-Ann, fb-Ben, fb-Cid"));
                Assert.DoesNotContain("dialog _inviteFriendsDialog", host.Execute("show"));
            }
            finally
            {
                FacebookSdk.InvitableFriends.Clear();
                Application.logMessageReceived -= log;
                host.Stop();
            }
        }

        [Fact]
        public void TheSettingsDialogCopiesTheIdAndOpensLinksAndHelp()
        {
            var host = StartTests.StartInLobby();
            try
            {
                host.Execute("call SettingsDialogView Show");
                // The version text showing marks the settings dialog as ready for clicks.
                string shown = StartTests.WaitFor(host, "text _versionText", 5);
                host.Execute("click SettingsDialogView/_copyIdButton");
                // The copy button puts the player's auth token on the clipboard.
                Assert.Equal(host.SceneContainer.Resolve<Assets.Scripts.Network.IAuthService>().Token, UniClipboard.GetText());
                host.Execute("click SettingsDialogView/_privacyPolicyButton");
                Assert.Equal("http://privacy.example/privacy-policy", EngineRuntime.LastOpenedUrl);
                host.Execute("click SettingsDialogView/_bugReportButton");
                // The bug-report URL is checked only to differ from the privacy policy's, so a
                // stale URL would fail.
                Assert.NotEqual("http://privacy.example/privacy-policy", EngineRuntime.LastOpenedUrl);
                host.Execute("click SettingsDialogView/_rateAppButton");
                StartTests.WaitFor(host, "dialog _rateAppDialog", 5);
                host.Execute("click _rateAppDialog/ConfirmButton");
                Assert.Equal(Assets.Scripts.Scenes.Maintenance.ShouldBeUpdatedDialog.StoreUrl, EngineRuntime.LastOpenedUrl);
                host.Execute("click SettingsDialogView/_helpButton");
                StartTests.WaitFor(host, "dialog _fullTutorialDialog", 5);
            }
            finally
            {
                host.Stop();
            }
        }

        [Fact]
        public void AnotherLanguageReloadsTheAppAndTheGameSessionUsesIt()
        {
            var host = StartTests.StartInLobby();
            try
            {
                // Setting the dictionary reloads the app, which is why the play button gets up to
                // 30 seconds to come back.
                host.Execute("call LocalizationSettingsController SetUserDictionary ru");
                StartTests.WaitFor(host, "button CarouselPlayButton/_button", 30);
                Assert.Equal("ru", LocalizationManager.CurrentLanguageCode);
                host.Execute("click CarouselPlayButton/_button");
                // The session start request must carry the new locale as sent to the server.
                WaitForLog("RequestStartSession {\"Locale\":\"ru\"}", host);
            }
            finally
            {
                host.Stop();
            }
        }

        [Fact]
        public void MusicAndSoundTurnOffAndOn()
        {
            var host = StartTests.StartInLobby();
            try
            {
                var mixer = host.SceneContainer.Resolve<AudioMixer>();
                float volume;
                host.Execute("call AudioSettingsController set_MusicEnabled false");
                mixer.GetFloat("musicVolume", out volume);
                // -80 dB is the lowest volume an AudioMixer parameter takes, so it stands for
                // muted; turning music back on must move it off that floor.
                Assert.Equal(-80, volume);
                host.Execute("call AudioSettingsController set_SfxEnabled false");
                mixer.GetFloat("sfxVolume", out volume);
                Assert.Equal(-80, volume);
                host.Execute("call AudioSettingsController set_MusicEnabled true");
                mixer.GetFloat("musicVolume", out volume);
                Assert.NotEqual(-80, volume);
            }
            finally
            {
                // Both are turned back on whatever point the test reached, so a failed assert does
                // not leave them off.
                host.Execute("call AudioSettingsController set_MusicEnabled true");
                host.Execute("call AudioSettingsController set_SfxEnabled true");
                host.Stop();
            }
        }

        [Fact]
        public void TheArenaRulesDialogOpensFromTheArena()
        {
            var host = StartTests.StartInLobby();
            try
            {
                host.Execute("click GameView(Clone)/_pressHandler");
                string shown = StartTests.WaitFor(host, "dialog _arenaRulesDialog", 5);
                // The arena's rules text and bet amount are checked before confirming moves on to
                // the search screen.
                Assert.Contains("_infoRoundsText \"3 rounds of 30 seconds\"", shown);
                Assert.Contains("_betAmountText \"100\"", shown);
                host.Execute("click _arenaRulesDialog/ConfirmButton");
                StartTests.WaitFor(host, "screen _searchCanvas", 5);
            }
            finally
            {
                host.Stop();
            }
        }

        private void WaitForLog(string text, GameHost host)
        {
            // Polls the server log every quarter second, up to 40 times (about 10 seconds); the
            // final Assert.Contains reports a timeout as a failure showing the log.
            for (int i = 0; i < 40 && !_server.Log.Contains(text); i++)
            {
                host.Wait(0.25f);
            }
            Assert.Contains(text, _server.Log);
        }

        private static string Title(string shown, int card)
        {
            string start = $"_dailyQuestCards{card}/_inProgressView/_titleText";
            // Returns the whole line of the show output that holds the card's title, or null if
            // none; every such line shares the same prefix, so comparing lines compares the
            // titles.
            return shown.Split('\n').FirstOrDefault(l => l.Contains(start));
        }

    }
}
