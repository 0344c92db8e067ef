/*
 * Wraps one mobile analytics manager for a Unity scene. Awake sets up the AWS SDK and creates the
 * manager with Cognito credentials. Focus changes pause and resume its session. RecordEvent
 * forwards events only after SetAnalyticsEnabled(true) has been called.
 */
using System;
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.MobileAnalytics.MobileAnalyticsManager;
using UnityEngine;


namespace Assets.Scripts.Analytics
{
	public class AmazonAnalyticsController : MonoBehaviour
	{
		private static readonly string AppId = "YOUR_MOBILE_ANALYTICS_APP_ID";
		private static readonly RegionEndpoint Region = RegionEndpoint.USEast1;
		private static readonly string CognitoIdentityPoolId = "YOUR_COGNITO_IDENTITY_POOL_ID";
		private static readonly RegionEndpoint CognitoRegion = RegionEndpoint.USEast1;
		private MobileAnalyticsManager _analyticsManager;
		/// <summary>
		/// Starts false, so every event recorded before SetAnalyticsEnabled(true) is dropped, not
		/// queued.
		/// </summary>
		private bool _analyticsEnabled;

		private void Awake()
		{
			Amazon.UnityInitializer.AttachToGameObject(gameObject);

			// Set before the manager is created so that its requests go through UnityWebRequest.
			AWSConfigs.HttpClient = AWSConfigs.HttpClientOption.UnityWebRequest;

			_analyticsManager = MobileAnalyticsManager.GetOrCreateInstance(AppId
				, new CognitoAWSCredentials(CognitoIdentityPoolId, CognitoRegion)
				, Region);
		}

		private void OnApplicationFocus(bool focus)
		{
			if (_analyticsManager == null) return;
			if (focus) _analyticsManager.ResumeSession();
			else _analyticsManager.PauseSession();
		}

		public void SetClockCorrection(TimeSpan? time)
		{
			AWSConfigs.ManualClockCorrection = time;
		}

		public void SetAnalyticsEnabled(bool enabled)
		{
			_analyticsEnabled = enabled;
		}

		public void RecordEvent(CustomEvent customEvent)
		{
			if (_analyticsManager == null || !_analyticsEnabled)
			{
				return;
			}
			_analyticsManager.RecordEvent(customEvent);
		}
	}
}
