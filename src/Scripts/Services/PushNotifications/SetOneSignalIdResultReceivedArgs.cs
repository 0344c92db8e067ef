/*
 * Result of the OneSignal id upload: Error is null on success, otherwise a message such as "Player
 * not found".
 */
using System;

namespace Assets.Scripts.Services.PushNotifications
{
    public class SetOneSignalIdResultReceivedArgs : EventArgs
    {
        public string Error { get; private set; }
        
        public SetOneSignalIdResultReceivedArgs(string error)
        {
            Error = error;
        }
    }
}
