// Stand-in for the AppsFlyer attribution SDK (SDK not available here): logs each call and records tracked events.
using System.Collections.Generic;
using UnityEngine;

public class AppsFlyer : MonoBehaviour
{
    /// <summary>
    /// Every trackRichEvent call of the run, in order, with a copy of its values.
    /// </summary>
    public static readonly List<(string EventName, Dictionary<string, string> Values)> TrackedEvents =
        new List<(string EventName, Dictionary<string, string> Values)>();

    public static void setIsDebug(bool isDebug)
    {
        Debug.Log("AppsFlyer.setIsDebug: " + isDebug);
    }

    public static void setAppID(string appId)
    {
        Debug.Log("AppsFlyer.setAppID: " + appId);
    }

    public static void init(string devKey)
    {
        Debug.Log("AppsFlyer.init: " + devKey);
    }

    public static void enableUninstallTracking(string senderId)
    {
        Debug.Log("AppsFlyer.enableUninstallTracking: " + senderId);
    }

    public static void setCustomerUserID(string id)
    {
        Debug.Log("AppsFlyer.setCustomerUserID: " + id);
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        var values = eventValues != null ? new Dictionary<string, string>(eventValues) : new Dictionary<string, string>();
        TrackedEvents.Add((eventName, values));
        var parts = new List<string>();
        foreach (var value in values)
        {
            parts.Add(value.Key + "=" + value.Value);
        }
        Debug.Log("AppsFlyer.trackRichEvent: " + eventName + " {" + string.Join(", ", parts) + "}");
    }
}
