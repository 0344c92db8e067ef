/*
 * Thin scene component over GooglePlaySdk: the properties read the SDK's sign-in state and token
 * on each access, and each method forwards one call.
 */
using System;
using GooglePlayGames;
using UnityEngine;

namespace Assets.Scripts.Scenes.Start
{
    /// <summary>
    /// Scene component over Google Play Games: sign-in giving a token, logout, achievements and leaderboard scores.
    /// </summary>
    public class GoogleService : MonoBehaviour
    {
        public bool IsLoggedIn
        {
            get { return GooglePlaySdk.IsAuthenticated; }
        }

        public string Token
        {
            get { return GooglePlaySdk.IdToken; }
        }

        public void StartLogin(Action<GoogleLoginResult> onFinished)
        {
            // Maps the SDK's success flag to GoogleLoginResult.Success or Failed; onFinished is
            // called without a null check, so it must be given.
            GooglePlaySdk.Authenticate(success => onFinished(success ? GoogleLoginResult.Success : GoogleLoginResult.Failed));
        }

        public void StartLogout()
        {
            GooglePlaySdk.SignOut();
        }

        public void UnlockAchievement(string achievementId)
        {
            GooglePlaySdk.UnlockAchievement(achievementId);
        }

        public void IncrementAchievement(string achievementId, int steps)
        {
            GooglePlaySdk.IncrementAchievement(achievementId, steps);
        }

        public void ReportScore(string leaderboardId, long score)
        {
            // The SDK takes the score before the leaderboard id, the reverse of this method's
            // parameter order.
            GooglePlaySdk.ReportScore(score, leaderboardId);
        }
    }
}
