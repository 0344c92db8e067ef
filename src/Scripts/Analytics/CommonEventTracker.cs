/*
 * Turns login, logout, friend-invite and first-profile events into AnalyticsService calls, using
 * the fixed network tag "fb" for Facebook actions. It subscribes to all its sources in the
 * constructor and holds no state besides the services. Only the user-info subscription is
 * one-shot; the other handlers fire on every event for the life of the instance.
 */
using System;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Start;

namespace Assets.Scripts.Analytics
{
	public class CommonEventTracker
	{
		private readonly AnalyticsService _analyticsService;
		private readonly IAsyncUserInfoProvider _userInfoProvider;
		private readonly FbService _fbService;
		private readonly IAuthenticationProvider _authenticationProvider;

		public CommonEventTracker(
			AnalyticsService analyticsService,
			IAsyncUserInfoProvider userInfoProvider,
			FbService fbService,
			IAuthenticationProvider authenticationProvider)
		{
			_analyticsService = analyticsService;

			_userInfoProvider = userInfoProvider;
			_userInfoProvider.Received += OnUserInfoReceived;

			_fbService = fbService;
			_fbService.LoginFinished += OnFacebookLogin;
			_fbService.Logout += OnFacebookLogout;
			_fbService.FriendInviteSent += OnFriendInviteSent;

			_authenticationProvider = authenticationProvider;
			_authenticationProvider.TokenReceived += OnGuestTokenReady;
		}

		/// <summary>
		/// Every token received is counted as a guest login, with no check on the token contents.
		/// </summary>
		private void OnGuestTokenReady(object sender, TokenReceivedArgs e)
		{
			_analyticsService.TrackGuestLogin();
		}

		private void OnUserInfoReceived(object sender, UserInfoReceivedArgs e)
		{
			// Unsubscribing here limits app-launch tracking to the first profile this instance
			// receives.
			_userInfoProvider.Received -= OnUserInfoReceived;
			_analyticsService.TrackAppLaunch(e.UserInfo);
		}

		private void OnFacebookLogin(object sender, FbLoginArgs e)
		{
			// Login results other than Success and Canceled, such as errors, are not tracked.
			if (e.LoginResult == FbService.FbLoginResult.Success)
			{
				_analyticsService.TrackSocialLoginAccept("fb");
			}

			if (e.LoginResult == FbService.FbLoginResult.Canceled)
			{
				_analyticsService.TrackSocialLoginDiscard("fb");
			}
		}

		private void OnFacebookLogout(object sender, EventArgs e)
		{
			_analyticsService.TrackSocialLogout("fb");
		}

		private void OnFriendInviteSent(object sender, FriendInviteSentArgs e)
		{
			// The invite count is passed on as given, so one send covering several friends is one
			// event with the total.
			_analyticsService.TrackFriendsInvited(e.Count);
		}
	}
}
