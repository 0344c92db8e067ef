// Stand-in for the Facebook SDK's sign-in, app requests and app events (SDK not available here): login answers with a token of its own, the friends a test makes invitable (none otherwise) are listed, the rest is logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public enum LoginOutcome
    {
        Success,
        Cancelled,
        Failed
    }

    // A friend who does not play yet: the id an app request is sent to, and the name.
    public sealed class InvitableFriend
    {
        public string Id;
        public string Name;
    }

    public static class FacebookSdk
    {
        /// <summary>
        /// A test sets one of these to make the next login end cancelled or failed; each login clears both.
        /// </summary>
        public static bool CancelNextLogin;

        public static bool FailNextLogin;

        /// <summary>
        /// The friends of the account who can be invited; a test fills it.
        /// </summary>
        public static readonly List<InvitableFriend> InvitableFriends = new List<InvitableFriend>();

        // The stand-in account of this device: made at the first login, the same one at every later login until the
        // engine stand-in starts afresh (a new device).
        private static string _accountToken;

        public static bool IsInitialized { get; private set; }

        public static string AccessToken { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken != null; }
        }

        public static void Init(Action onInitialized)
        {
            IsInitialized = true;
            Debug.Log("FacebookSdk.Init");
            onInitialized();
        }

        public static void LogIn(Action<LoginOutcome> onFinished)
        {
            LoginOutcome outcome = CancelNextLogin ? LoginOutcome.Cancelled : FailNextLogin ? LoginOutcome.Failed : LoginOutcome.Success;
            CancelNextLogin = false;
            FailNextLogin = false;
            if (outcome == LoginOutcome.Success)
            {
                if (_accountToken == null)
                {
                    _accountToken = "fb-" + Guid.NewGuid().ToString("N");
                }
                AccessToken = _accountToken;
            }
            Debug.Log("FacebookSdk.LogIn: " + outcome);
            onFinished(outcome);
        }

        public static void LogOut()
        {
            AccessToken = null;
            Debug.Log("FacebookSdk.LogOut");
        }

        internal static void ForgetAccount()
        {
            _accountToken = null;
            AccessToken = null;
        }

        /// <summary>
        /// Answers with at most limit of the friends who can be invited.
        /// </summary>
        public static void GetInvitableFriends(int limit, Action<List<InvitableFriend>> onReceived)
        {
            Debug.Log("FacebookSdk.GetInvitableFriends: limit " + limit);
            onReceived(InvitableFriends.GetRange(0, Math.Min(limit, InvitableFriends.Count)));
        }

        public static void AppRequest(string message, IEnumerable<string> to)
        {
            Debug.Log("FacebookSdk.AppRequest: \"" + message + "\" to " + string.Join(", ", to));
        }

        public static void LogAppEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
        {
            Debug.Log("FacebookSdk.LogAppEvent: " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : "") + Describe(parameters));
        }

        public static void LogPurchase(float amount, string currency, Dictionary<string, object> parameters)
        {
            Debug.Log("FacebookSdk.LogPurchase: " + amount + " " + currency + Describe(parameters));
        }

        private static string Describe(Dictionary<string, object> parameters)
        {
            if (parameters == null)
            {
                return "";
            }
            List<string> parts = new List<string>();
            foreach (KeyValuePair<string, object> parameter in parameters)
            {
                parts.Add(parameter.Key + "=" + parameter.Value);
            }
            return " {" + string.Join(", ", parts) + "}";
        }
    }
}
