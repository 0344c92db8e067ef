/*
 * Sends a OneSignal id, with the result reported through an event.
 */
using System;

namespace Assets.Scripts.Services.PushNotifications
{
    public interface IPushNotificationsDataProvider
    {
        event EventHandler<SetOneSignalIdResultReceivedArgs> SetOneSignalIdResultReceived;

        void SetOneSignalId(string oneSignalId);
    }
}
