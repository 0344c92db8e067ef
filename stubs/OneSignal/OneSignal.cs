// Stand-in for the OneSignal push SDK (push service not available here): records what it is given in the log, subscribed with an id of its own.
using System;
using System.Collections.Generic;
using UnityEngine;

public class OneSignal
{
    public enum LOG_LEVEL
    {
        NONE,
        VERBOSE
    }

    public enum OSInFocusDisplayOption
    {
        Notification
    }

    public delegate void NotificationReceived(OSNotification notification);

    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public delegate void PermissionObservable(OSPermissionStateChanges stateChanges);

    public delegate void SubscriptionObservable(OSSubscriptionStateChanges stateChanges);

    public delegate void PromptForPushNotificationsUserResponse(bool accepted);

    /// <summary>
    /// The device's push id for this run.
    /// </summary>
    private static readonly string _userId = Guid.NewGuid().ToString();

    /// <summary>
    /// Tags sent and not deleted, by key.
    /// </summary>
    public static readonly Dictionary<string, string> Tags = new Dictionary<string, string>();

    /// <summary>
    /// What the permission prompt answered this run: not yet prompted until it is shown.
    /// </summary>
    private static OSPermissionState _permission = new OSPermissionState { hasPrompted = false, status = OSNotificationPermission.NotDetermined };

    public static event PermissionObservable permissionObserver;

    public static event SubscriptionObservable subscriptionObserver;

    public static UnityBuilder Builder { get; private set; }

    public static void SetLogLevel(LOG_LEVEL logLevel, LOG_LEVEL visualLevel)
    {
        Debug.LogFormat("OneSignal.SetLogLevel: {0}, visual {1}", logLevel, visualLevel);
    }

    public static UnityBuilder StartInit(string appId, string googleProjectNumber = null)
    {
        Debug.LogFormat("OneSignal.StartInit: app {0}, project {1}", appId, googleProjectNumber);
        Builder = new UnityBuilder(appId, googleProjectNumber);
        return Builder;
    }

    public static OSPermissionSubscriptionState GetPermissionSubscriptionState()
    {
        // Always reports the device as subscribed, with an id made fresh each run, unlike the
        // OneSignal SDK, whose state reflects the device's actual registration.
        return new OSPermissionSubscriptionState
        {
            permissionStatus = _permission,
            subscriptionStatus = new OSSubscriptionState { userId = _userId, subscribed = true }
        };
    }

    /// <summary>
    /// Answers as the device's permission dialog would when the user accepts, and keeps that answer for the run.
    /// </summary>
    public static void PromptForPushNotificationsWithUserResponse(PromptForPushNotificationsUserResponse inDelegate)
    {
        // Accepts at once, shows no dialog and raises no permissionObserver event, unlike the SDK,
        // which asks the user and reports the real answer.
        Debug.Log("OneSignal.PromptForPushNotificationsWithUserResponse: accepted");
        _permission = new OSPermissionState { hasPrompted = true, status = OSNotificationPermission.Authorized };
        inDelegate(true);
    }

    public static void SendTag(string key, string value)
    {
        // Keeps tags only in this process, unlike the SDK, which sends them to the OneSignal
        // service.
        Tags[key] = value;
        Debug.LogFormat("OneSignal.SendTag: {0} = {1}", key, value);
    }

    public static void DeleteTag(string key)
    {
        Tags.Remove(key);
        Debug.LogFormat("OneSignal.DeleteTag: {0}", key);
    }

    /// <summary>
    /// Collects the init settings and handlers; EndInit logs them.
    /// </summary>
    public class UnityBuilder
    {
        public UnityBuilder(string appId, string googleProjectNumber)
        {
            AppId = appId;
            GoogleProjectNumber = googleProjectNumber;
        }

        public string AppId { get; }

        public string GoogleProjectNumber { get; }

        public Dictionary<string, bool> InitSettings { get; private set; }

        public NotificationReceived NotificationReceivedDelegate { get; private set; }

        public NotificationOpened NotificationOpenedDelegate { get; private set; }

        public OSInFocusDisplayOption DisplayOption { get; private set; }

        public UnityBuilder Settings(Dictionary<string, bool> settings)
        {
            InitSettings = settings;
            return this;
        }

        public UnityBuilder HandleNotificationReceived(NotificationReceived handler)
        {
            NotificationReceivedDelegate = handler;
            return this;
        }

        public UnityBuilder HandleNotificationOpened(NotificationOpened handler)
        {
            NotificationOpenedDelegate = handler;
            return this;
        }

        public UnityBuilder InFocusDisplaying(OSInFocusDisplayOption display)
        {
            DisplayOption = display;
            return this;
        }

        /// <summary>
        /// Only logs, unlike the SDK, which starts registration here; the stored handlers are never
        /// called.
        /// </summary>
        public void EndInit()
        {
            var settings = new List<string>();
            if (InitSettings != null)
            {
                foreach (var setting in InitSettings)
                {
                    settings.Add(setting.Key + "=" + setting.Value);
                }
            }
            Debug.LogFormat("OneSignal.EndInit: app {0}, settings {{{1}}}, in focus {2}",
                AppId, string.Join(", ", settings), DisplayOption);
        }
    }
}
