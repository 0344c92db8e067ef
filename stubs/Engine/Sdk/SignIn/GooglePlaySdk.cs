// Stand-in for the Google Play Games SDK's sign-in, achievements and leaderboards (SDK not available here): sign-in answers with a token of its own, achievements and scores are logged and recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames
{
    public static class GooglePlaySdk
    {
        /// <summary>
        /// A test sets one of these to make the next sign-in end cancelled or failed (both answer false); each
        /// sign-in clears both.
        /// </summary>
        public static bool CancelNextLogin;

        public static bool FailNextLogin;

        /// <summary>
        /// Ids of the achievements unlocked in the run, in order.
        /// </summary>
        public static readonly List<string> UnlockedAchievements = new List<string>();

        /// <summary>
        /// Steps added to each incremental achievement in the run.
        /// </summary>
        public static readonly Dictionary<string, int> AchievementSteps = new Dictionary<string, int>();

        /// <summary>
        /// The last score reported to each leaderboard in the run.
        /// </summary>
        public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

        // The stand-in account of this device: made at the first sign-in, the same one at every later sign-in until the
        // engine stand-in starts afresh (a new device).
        private static string _accountToken;

        public static string IdToken { get; private set; }

        public static bool IsAuthenticated
        {
            get { return IdToken != null; }
        }

        public static void Authenticate(Action<bool> onFinished)
        {
            bool success = !CancelNextLogin && !FailNextLogin;
            Debug.Log("GooglePlaySdk.Authenticate: " + (success ? "Success" : CancelNextLogin ? "Cancelled" : "Failed"));
            CancelNextLogin = false;
            FailNextLogin = false;
            if (success)
            {
                if (_accountToken == null)
                {
                    _accountToken = "google-" + Guid.NewGuid().ToString("N");
                }
                IdToken = _accountToken;
            }
            onFinished(success);
        }

        public static void SignOut()
        {
            IdToken = null;
            Debug.Log("GooglePlaySdk.SignOut");
        }

        internal static void ForgetAccount()
        {
            _accountToken = null;
            IdToken = null;
        }

        public static void UnlockAchievement(string achievementId)
        {
            UnlockedAchievements.Add(achievementId);
            Debug.Log("GooglePlaySdk.UnlockAchievement: " + achievementId);
        }

        public static void IncrementAchievement(string achievementId, int steps)
        {
            int current;
            AchievementSteps.TryGetValue(achievementId, out current);
            AchievementSteps[achievementId] = current + steps;
            Debug.Log("GooglePlaySdk.IncrementAchievement: " + achievementId + " +" + steps);
        }

        public static void ReportScore(long score, string leaderboardId)
        {
            Scores[leaderboardId] = score;
            Debug.Log("GooglePlaySdk.ReportScore: " + score + " to " + leaderboardId);
        }
    }
}
