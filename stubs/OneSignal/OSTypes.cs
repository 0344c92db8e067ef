// Stand-in for the OneSignal push SDK's notification and state types (push service not available here): plain data holders.
using System.Collections.Generic;

/// <summary>
/// Plain field holders with no behaviour; each change type pairs a from state with a to state.
/// </summary>
public class OSNotification
{
    public enum DisplayType
    {
        Notification,
        InAppAlert,
        None
    }

    public DisplayType displayType;
    public OSNotificationPayload payload;
}

public class OSNotificationPayload
{
    public string body;
    public Dictionary<string, object> additionalData;
}

public class OSNotificationAction
{
    public string actionID;
}

public class OSNotificationOpenedResult
{
    public OSNotificationAction action;
    public OSNotification notification;
}

public class OSPermissionState
{
    public bool hasPrompted;
    public OSNotificationPermission status;
}

public class OSPermissionStateChanges
{
    public OSPermissionState from;
    public OSPermissionState to;
}

public class OSSubscriptionState
{
    public bool subscribed;
    public string userId;
}

public class OSSubscriptionStateChanges
{
    public OSSubscriptionState from;
    public OSSubscriptionState to;
}

public class OSPermissionSubscriptionState
{
    public OSPermissionState permissionStatus;
    public OSSubscriptionState subscriptionStatus;
}
