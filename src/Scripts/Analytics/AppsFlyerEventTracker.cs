/*
 * Sends AppsFlyer rich events for confirmed purchases and for reaching level 3, and sets the
 * AppsFlyer customer user id. It subscribes to three services in its constructor. Nothing is sent
 * until the first user profile arrives, and that profile decides whether this tracker stays off
 * for tester accounts. Events raised before then are dropped, not queued.
 */
using System.Collections.Generic;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Services;
using UnityEngine;

namespace Assets.Scripts.Analytics
{
	public class AppsFlyerEventTracker
	{
		private readonly IAsyncUserInfoProvider _userInfoProvider;
		private readonly IRealMoneyStoreService _realMoneyStoreService;
		private readonly ILevelUpService _levelUpService;

		/// <summary>
		/// Stays false until the first user info arrives, so purchase and level events raised
		/// before that are ignored.
		/// </summary>
		private bool _enabled;

		public AppsFlyerEventTracker(
			IAsyncUserInfoProvider userInfoProvider,
			IRealMoneyStoreService realMoneyStoreService,
			ILevelUpService levelUpService)
		{
			_userInfoProvider = userInfoProvider;
			_userInfoProvider.Received += OnUserInfoReceived;

			_realMoneyStoreService = realMoneyStoreService;
			_realMoneyStoreService.PurchaseValidated += OnPurchaseValidated;

			_levelUpService = levelUpService;
			_levelUpService.NewLevelReached += OnNewLevelReached;
		}

		private void OnUserInfoReceived(object sender, UserInfoReceivedArgs e)
		{
			// Unsubscribes at once, so only the first profile sets the customer id and the enabled
			// flag; later profile reloads change neither.
			_userInfoProvider.Received -= OnUserInfoReceived;

			_enabled = !e.UserInfo.Tester;

			Debug.LogFormat("AppsFlyerEventTracker: setCustomerUserID({0})", e.UserInfo.PlayerId);
			AppsFlyer.setCustomerUserID(e.UserInfo.PlayerId);
		}

		private void OnPurchaseValidated(object sender, PurchaseValidationEventArgs e)
		{
			if (!_enabled)
			{
				return;
			}

			if (e.Result == PurchaseValidationRusult.PurchaseConfirmed)
			{
				Debug.LogFormat("AppsFlyerEventTracker: trackRichEvent({0})", "af_purchase");

				var evnt = new Dictionary<string, string>();
				evnt.Add("af_currency", e.Purchase.Currency);
				evnt.Add("af_revenue", e.Purchase.ItemPrice.ToString());
				// Each validated purchase is reported as a single item, so revenue is the price of
				// one unit.
				evnt.Add("af_quantity", "1");

				AppsFlyer.trackRichEvent("af_purchase", evnt);
			}
		}

		private void OnNewLevelReached(object sender, NewLevelReachedArgs e)
		{
			if (!_enabled)
			{
				return;
			}

			// Only an exact match counts: a level event with NewLevel 4 is skipped even if level 3
			// was never reported, and later events are never reported.
			const int targetLevel = 3;
			if (e.NewLevel != targetLevel)
			{
				return;
			}

			Debug.LogFormat("AppsFlyerEventTracker: trackRichEvent({0})", "af_level_achieved");

			var evnt = new Dictionary<string, string>();
			evnt.Add("af_level", e.NewLevel.ToString());

			AppsFlyer.trackRichEvent("af_level_achieved", evnt);
		}
	}
}
