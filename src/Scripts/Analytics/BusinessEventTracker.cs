/*
 * Turns service events about navigation, real-money purchases and rewarded videos into
 * AnalyticsService calls. It keeps two pieces of state. One is the id of the last back-button
 * handler, used to find the source of a shop visit. The other is a pending product id, held from
 * the start of a purchase until both user statistics and the user profile can be read.
 * Purchase-start tracking relies on one-shot handlers that are added for each purchase and removed
 * after their first call.
 */
using System;
using Assets.Scripts.BackButton;
using Assets.Scripts.Localization;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Services;
using UnityEngine;

namespace Assets.Scripts.Analytics
{
	public class BusinessEventTracker
	{
		private readonly AnalyticsService _analyticsService;
		private readonly IBackButtonService _backButtonService;
		private readonly IRealMoneyStoreService _realMoneyStoreService;
		private readonly IRewardedVideoService _rewardedVideoService;
		private readonly IStatisticDataProvider _statisticDataProvider;
		private readonly IAsyncUserInfoProvider _userInfoProvider;
		private readonly ILocalizationService _localizationService;

		/// <summary>
		/// The id of the most recently registered back-button handler, used as the name of the
		/// screen the player is on.
		/// </summary>
		private string _currentScreenName;
		/// <summary>
		/// Product id of a purchase whose start has not been reported yet; reset to null once
		/// reported, so the start is sent only once.
		/// </summary>
		private string _productId;

		public BusinessEventTracker(
			AnalyticsService analyticsService,
			IBackButtonService backButtonService,
			IRealMoneyStoreService realMoneyStoreService,
			IRewardedVideoService rewardedVideoService,
			IStatisticDataProvider statisticDataProvider,
			IAsyncUserInfoProvider userInfoProvider,
			ILocalizationService localizationService)
		{
			_analyticsService = analyticsService;

			_backButtonService = backButtonService;
			_backButtonService.HandlerRegistered += OnBackButtonHandlerRegistered;

			_realMoneyStoreService = realMoneyStoreService;
			_realMoneyStoreService.PurchaseInitiated += OnPurchaseInitiated;
			_realMoneyStoreService.PurchaseValidated += OnPurchaseValidated;

			_rewardedVideoService = rewardedVideoService;
			_rewardedVideoService.VideoRequested += OnRewardedVideoRequested;
			_rewardedVideoService.VideoFinished += OnRewardedVideoFinished;

			_statisticDataProvider = statisticDataProvider;

			_userInfoProvider = userInfoProvider;

			_localizationService = localizationService;
		}

		private void OnBackButtonHandlerRegistered(object sender, BackButtonHandlerEventArgs e)
		{
			// A null current handler returns early and leaves _currentScreenName unchanged.
			if (e.Current == null)
			{
				return;
			}

			if (e.Current.BackButtonHandlerId == "shop")
			{
				// Example: going from "not_enough_coins" to "shop" reports "not_enough_coins";
				// going from "lobby" reports the previous handler's id, here "lobby"; with no
				// previous handler the source is null.
				var source = _currentScreenName == "not_enough_coins" || _currentScreenName == "not_enough_gems"
					? _currentScreenName 
					: e.Previous == null
						? null
						: e.Previous.BackButtonHandlerId;
				
				_analyticsService.TrackEnteredShopScreen(source);
			}

			_currentScreenName = e.Current.BackButtonHandlerId;
		}
		
		private void OnPurchaseInitiated(object sender, PurchaseInitiationEventArgs e)
		{
			_productId = e.ProductId;

			// Handlers are attached before the requests are made, so a response raised during
			// GetStatistic or GetUserProfile is not missed.
			_statisticDataProvider.StatisticReceived += OnStatisticReceived;
			_userInfoProvider.Received += OnUserInfoReceived;

			_statisticDataProvider.GetStatistic(_localizationService.GetUserDictionary());
			_userInfoProvider.GetUserProfile(false);
		}

		private void OnUserInfoReceived(object sender, UserInfoReceivedArgs e)
		{
			// One-shot handler: it removes itself, and the next purchase attaches it again.
			_userInfoProvider.Received -= OnUserInfoReceived;

			if (!string.IsNullOrEmpty(_productId))
			{
				TrackPurchaseStarted();
			}
		}

		private void TrackPurchaseStarted()
		{
			// Both data sources must be ready. Whichever response arrives second sends the event,
			// and the first one returns here without sending.
			if (string.IsNullOrEmpty(_productId) ||
				!_userInfoProvider.UserInfoAvailable ||
				!_statisticDataProvider.UserStatisticAvailable)
			{
				return;
			}

			_analyticsService.TrackPurchaseStarted(_productId, _userInfoProvider.UserInfo, _statisticDataProvider.UserStatistic);
			_productId = null;
		}

		private void OnStatisticReceived(object sender, StatisticDataReceivedArgs e)
		{
			_statisticDataProvider.StatisticReceived -= OnStatisticReceived;

			if (!string.IsNullOrEmpty(_productId))
			{
				TrackPurchaseStarted();
			}
		}

		private void OnPurchaseValidated(object sender, PurchaseValidationEventArgs e)
		{
			// Results other than cancelled or confirmed produce no event.
			if (e.Result == PurchaseValidationRusult.PurchaseCancelled)
			{
				_analyticsService.TrackPurchaseCancelled(e.ProductId);
				return;
			}

			if (e.Result == PurchaseValidationRusult.PurchaseConfirmed)
			{
				_analyticsService.TrackPurchaseValidated(e.StoreId, e.Purchase);
			}
		}

		private void OnRewardedVideoRequested(object sender, EventArgs e)
		{
			_analyticsService.TrackRewardedVideoRequested();
		}

		private void OnRewardedVideoFinished(object sender, VideoFinishedEventArgs e)
		{
			// Videos closed before the end are not reported.
			if (e.IsFinished)
			{
				_analyticsService.TrackRewardedVideoFinished();
			}
		}
	}
}
