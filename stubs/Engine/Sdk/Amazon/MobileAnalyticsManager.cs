// Stand-in for the AWS Mobile Analytics manager (SDK not available here): records events in the log and in RecordedEvents.
using System.Collections.Generic;
using Amazon.Runtime;
using UnityEngine;

namespace Amazon.MobileAnalytics.MobileAnalyticsManager
{
    public class MobileAnalyticsManager
    {
        private static readonly Dictionary<string, MobileAnalyticsManager> _instances = new Dictionary<string, MobileAnalyticsManager>();

        /// <summary>
        /// Every event recorded by any manager during the run, in order.
        /// </summary>
        public static readonly List<IEvent> RecordedEvents = new List<IEvent>();

        private MobileAnalyticsManager(string appId)
        {
            AppId = appId;
        }

        public string AppId { get; }

        public static MobileAnalyticsManager GetOrCreateInstance(string appId, AWSCredentials credentials, RegionEndpoint region)
        {
            if (!_instances.TryGetValue(appId, out var manager))
            {
                manager = new MobileAnalyticsManager(appId);
                _instances[appId] = manager;
                Debug.LogFormat("MobileAnalyticsManager: created for app {0} in {1}", appId, region);
            }
            return manager;
        }

        public void RecordEvent(IEvent analyticsEvent)
        {
            RecordedEvents.Add(analyticsEvent);
            Debug.Log("MobileAnalyticsManager.RecordEvent: " + analyticsEvent);
        }

        public void PauseSession()
        {
            Debug.Log("MobileAnalyticsManager.PauseSession");
        }

        public void ResumeSession()
        {
            Debug.Log("MobileAnalyticsManager.ResumeSession");
        }
    }
}
