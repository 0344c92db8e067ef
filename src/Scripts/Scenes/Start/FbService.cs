/*
 * Wraps the FacebookSdk calls in a scene component and turns their callbacks into C# events. Awake
 * initializes the SDK, and IsInitialized, IsLoggedIn and Token read the SDK's state on every
 * access instead of caching it. A login reports through both the LoginFinished event and an
 * optional callback. Logout and friend invites raise their events right after the SDK call
 * returns, while the friend list is raised from the SDK's callback. App events and purchases reach
 * the SDK only after SetAnalyticsEnabled(true), because the flag starts false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Domain;
using Facebook.Unity;
using UnityEngine;

namespace Assets.Scripts.Scenes.Start
{
    /// <summary>
    /// Scene component over the Facebook SDK: sign-in giving a token, logout, invitable friends, friend invites,
    /// and the app events and purchases sent for analytics.
    /// </summary>
    public class FbService : MonoBehaviour
    {
        /// <summary>
        /// Success and Canceled mirror the SDK's LoginOutcome.Success and Cancelled, and every
        /// other outcome becomes Failed.
        /// </summary>
        public enum FbLoginResult
        {
            Success,
            Canceled,
            Failed
        }

        public event EventHandler Initialized;
        /// <summary>
        /// The SDK stand-in always initializes, so this is never raised here.
        /// </summary>
        public event EventHandler NotInitialized;
        public event EventHandler<FbLoginArgs> LoginFinished;
        public event EventHandler Logout;
        public event EventHandler<InvitableFriendsReceivedArgs> InvitableFriendsReceived;
        public event EventHandler<FriendInviteSentArgs> FriendInviteSent;

        /// <summary>
        /// Starts false, so no analytics call reaches the SDK until SetAnalyticsEnabled(true) is
        /// called.
        /// </summary>
        private bool _isAnalyticsEnabled;

        public bool IsInitialized
        {
            get { return FacebookSdk.IsInitialized; }
        }

        public bool IsLoggedIn
        {
            get { return FacebookSdk.IsLoggedIn; }
        }

        public string Token
        {
            get { return FacebookSdk.AccessToken; }
        }

        private void Awake()
        {
            // Runs Init as the component wakes, so the SDK is set up before other components'
            // Start methods run.
            Init();
        }

        /// <summary>
        /// The SDK stays initialized for the whole run, so a second call does nothing.
        /// </summary>
        public void Init()
        {
            if (IsInitialized)
            {
                return;
            }
            // OnInitialized is passed as the completion callback, so Initialized is raised from
            // the SDK's callback and not by this call itself.
            FacebookSdk.Init(() => OnInitialized());
        }

        /// <summary>
        /// onFinished gets whether the player is logged in once the login ends.
        /// </summary>
        public void StartLogin(Action<bool> onFinished = null)
        {
            FacebookSdk.LogIn(outcome =>
            {
                // For example, LoginOutcome.Cancelled becomes Canceled, and any other outcome that
                // is not a success becomes Failed.
                FbLoginResult result = outcome == LoginOutcome.Success
                    ? FbLoginResult.Success
                    : outcome == LoginOutcome.Cancelled ? FbLoginResult.Canceled : FbLoginResult.Failed;
                OnLoginFinished(new FbLoginArgs(result));
                // Runs after the LoginFinished listeners and passes the SDK's logged-in flag as
                // read at this moment, not the mapped result.
                onFinished?.Invoke(IsLoggedIn);
            });
        }

        public void StartLogout()
        {
            FacebookSdk.LogOut();
            // Logout is raised right after the SDK call, without waiting for any confirmation from
            // it.
            OnLogout();
        }

        public void GetInvitableFriends(int limit, int pictureSize)
        {
            FacebookSdk.GetInvitableFriends(limit, invitable =>
            {
                // Only Id and Name are copied into each FriendInfo, and the list keeps the order
                // the SDK gave.
                List<FriendInfo> friends = invitable.Select(f => new FriendInfo { Id = f.Id, Name = f.Name }).ToList();
                OnInvitableFriendsReceived(new InvitableFriendsReceivedArgs(friends));
            });
        }

        public void SendFriendInvite(string message, List<string> receivers)
        {
            FacebookSdk.AppRequest(message, receivers);
            // Count is the number of receivers asked for, and the event is raised as soon as the
            // request is handed to the SDK, with no check of delivery.
            OnFriendInviteSent(new FriendInviteSentArgs(receivers.Count));
        }

        /// <summary>
        /// Nothing is sent while analytics is switched off (testers).
        /// </summary>
        public void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            if (_isAnalyticsEnabled)
            {
                FacebookSdk.LogAppEvent(logEvent, valueToSum, parameters);
            }
        }

        public void LogPurchase(float amount, string currency, Dictionary<string, object> parameters = null)
        {
            if (_isAnalyticsEnabled)
            {
                // Purchases go through the same analytics gate as app events.
                FacebookSdk.LogPurchase(amount, currency, parameters);
            }
        }

        public void SetAnalyticsEnabled(bool enabled)
        {
            _isAnalyticsEnabled = enabled;
        }

        protected virtual void OnInitialized()
        {
            Initialized?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnLoginFinished(FbLoginArgs e)
        {
            LoginFinished?.Invoke(this, e);
        }

        protected virtual void OnLogout()
        {
            Logout?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnInvitableFriendsReceived(InvitableFriendsReceivedArgs e)
        {
            InvitableFriendsReceived?.Invoke(this, e);
        }

        protected virtual void OnFriendInviteSent(FriendInviteSentArgs e)
        {
            FriendInviteSent?.Invoke(this, e);
        }
    }
}
