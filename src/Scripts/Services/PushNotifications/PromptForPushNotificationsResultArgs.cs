/*
 * Event data carrying whether the user accepted the push notification permission prompt.
 */
using System;

namespace Assets.Scripts.Services.PushNotifications
{
    public class PromptForPushNotificationsResultArgs : EventArgs
    {
        public bool Accepted { get; private set; }

        public PromptForPushNotificationsResultArgs(bool accepted)
        {
            Accepted = accepted;
        }
    }
}
