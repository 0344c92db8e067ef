/*
 * Sets up the AppsFlyer SDK when this component awakes: debug mode on, app id taken from the Unity
 * bundle identifier, init with the developer key, then uninstall tracking.
 */
using UnityEngine;

namespace Assets.Scripts.Analytics
{
	public class AppsFlyerController : MonoBehaviour
	{
		private static readonly string AppsFlyerDeveloperKey = "YOUR_APPSFLYER_DEV_KEY";
		private static readonly string GcmProjectNumber = "YOUR_GCM_PROJECT_NUMBER";

		private void Awake()
		{
			AppsFlyer.setIsDebug(true);

			AppsFlyer.setAppID(Application.identifier);
			AppsFlyer.init(AppsFlyerDeveloperKey);

			Debug.Log("AppsFlyerController: init()");

			AppsFlyer.enableUninstallTracking(GcmProjectNumber);
		}
	}
}
