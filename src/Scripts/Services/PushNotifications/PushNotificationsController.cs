/*
 * Wraps the OneSignal SDK for the game. Start initialises the SDK with auto-prompt off, registers
 * notification handlers and permission and subscription observers, and then reads the current
 * state. HasPrompted and UserId cache the SDK's state; the observers and
 * RefreshPushNotificationsStatus both update them. PromptForPushNotifications asks the SDK to show
 * the permission prompt and passes the user's answer on through
 * PromptForPushNotificationsResultReceived. The tag methods pass straight through to the SDK.
 */
using System;
using System.Collections.Generic;
using OneSignalPush.MiniJSON;
using UnityEngine;

namespace Assets.Scripts.Services.PushNotifications
{
    public class PushNotificationsController : MonoBehaviour
    {
        public bool HasPrompted { get; private set; }
        public string UserId { get; private set; }
        private static readonly string OneSignalAppId = "YOUR_ONESIGNAL_APP_ID";

        /// <summary>
        /// Raised with the user's answer after PromptForPushNotifications; PushNotificationsService
        /// subscribes to it in its constructor.
        /// </summary>
        public EventHandler<PromptForPushNotificationsResultArgs> PromptForPushNotificationsResultReceived;
        
        private void Start()
        {
            // Sends all SDK log levels to the console while showing no visual log alerts.
            OneSignal.SetLogLevel(OneSignal.LOG_LEVEL.VERBOSE, OneSignal.LOG_LEVEL.NONE);
            Debug.Log($"PushNotificationController: StartInit");
            // With auto-prompt off, the permission prompt appears only when
            // PromptForPushNotifications is called. A notification that arrives while the app is
            // in the foreground is displayed as a normal notification.
            OneSignal.StartInit(OneSignalAppId)
                .Settings(new Dictionary<string, bool> {
                    {"kOSSettingsAutoPrompt", false },
                    {"kOSSettingsInAppLaunchURL", true }
                })
                .HandleNotificationReceived(HandleNotificationReceived)
                .HandleNotificationOpened(HandleNotificationOpened)
                .InFocusDisplaying(OneSignal.OSInFocusDisplayOption.Notification)
                .EndInit();
            Debug.Log($"PushNotificationController: EndInit");

            // Subscribed after EndInit so that HasPrompted and UserId follow later permission and
            // subscription changes.
            OneSignal.permissionObserver += OneSignal_permissionObserver;
            OneSignal.subscriptionObserver += OneSignal_subscriptionObserver;

            // Seeds both cached values from the SDK's current state instead of waiting for an
            // observer callback.
            RefreshPushNotificationsStatus();
        }

        private void OneSignal_permissionObserver(OSPermissionStateChanges stateChanges)
        {
            Debug.LogFormat("PushNotificationController: permission has prompted from {0} to {1}", stateChanges.from.hasPrompted, stateChanges.to.hasPrompted);
            Debug.LogFormat("PushNotificationController: permission status from {0} to {1}", stateChanges.from.status, stateChanges.to.status);
            // Only the new ("to") value is kept; the old ("from") values are only logged.
            HasPrompted = stateChanges.to.hasPrompted;
        }

        private void OneSignal_subscriptionObserver(OSSubscriptionStateChanges stateChanges)
        {
            Debug.Log("PushNotificationController: subscription state changes: " + stateChanges);
            Debug.LogFormat("PushNotificationController: userId from {0} to {1}", stateChanges.from.userId, stateChanges.to.userId);
            Debug.LogFormat("PushNotificationController: subscribed from {0} to {1}", stateChanges.from.subscribed, stateChanges.to.subscribed);
            // PushNotificationsService ignores a null or empty UserId, so any value stored here is
            // safe for it to read before registration.
            UserId = stateChanges.to.userId;
        }

        /// <summary>
        /// Only logs the notification; no game logic reacts to received notifications here.
        /// </summary>
        private static void HandleNotificationReceived(OSNotification notification)
        {
            var payload = notification.payload;
            var message = payload.body;
            Debug.Log("GameControllerExample:HandleNotificationReceived: " + message);
            Debug.Log("displayType: " + notification.displayType);
            var additionalData = payload.additionalData;
            // With no additional data only a notice is logged; otherwise the data is serialised to
            // JSON with MiniJSON for the log line.
            if (additionalData == null)
            {
                Debug.Log("[HandleNotificationReceived] Additional Data == null");
                return;
            }

            Debug.Log(string.Format("[HandleNotificationReceived] message {0}, additionalData: {1}", message,
                Json.Serialize(additionalData)));
        }

        /// <summary>
        /// Only logs the opened notification and its data; the action id is logged only when one is
        /// present.
        /// </summary>
        public static void HandleNotificationOpened(OSNotificationOpenedResult result)
        {
            var payload = result.notification.payload;
            var message = payload.body;
            var additionalData = payload.additionalData;

            var actionID = result.action.actionID;

            Debug.Log("GameControllerExample:HandleNotificationOpened: " + message);
            if (additionalData == null)
            {
                Debug.Log("[HandleNotificationOpened] Additional Data == null");
            }
            else
            {
                Debug.Log(string.Format("[HandleNotificationOpened] message {0}, additionalData: {1}", message,
                    Json.Serialize(additionalData)));
            }

            if (actionID != null)
            {
                Debug.Log("Pressed ButtonId: " + actionID);
            }
        }

        /// <summary>
        /// Overwrites both cached values with the SDK's current permission and subscription state.
        /// It is called from Start and by PushNotificationsService after a prompt answer arrives.
        /// </summary>
        public void RefreshPushNotificationsStatus()
        {
            var state = OneSignal.GetPermissionSubscriptionState();
            Debug.LogFormat("PushNotificationController: permission has prompted = {0}", state.permissionStatus.hasPrompted);
            Debug.LogFormat("PushNotificationController: userId = {0}", state.subscriptionStatus.userId);
            HasPrompted = state.permissionStatus.hasPrompted;
            UserId = state.subscriptionStatus.userId;
        }

        public void PromptForPushNotifications()
        {
            // The answer comes back later through the callback, as accepted true or false.
            OneSignal.PromptForPushNotificationsWithUserResponse(HandlePromptForPushNotificationsWithUserResponse);
        }

        private void HandlePromptForPushNotificationsWithUserResponse(bool accepted)
        {
            OnPromptForPushNotificationsResultReceived(new PromptForPushNotificationsResultArgs(accepted));
        }

        private void OnPromptForPushNotificationsResultReceived(PromptForPushNotificationsResultArgs args)
        {
            PromptForPushNotificationsResultReceived?.Invoke(this, args);
        }

        public void SendTag(string tagName, string tagValue)
        {
            OneSignal.SendTag(tagName, tagValue);
        }
        
        public void DeleteTag(string key)
        {
            OneSignal.DeleteTag(key);
        }
    }
}
