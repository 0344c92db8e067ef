/*
 * Event data carrying an error message for a failed rewarded video; RewardedVideoController passes
 * an empty string.
 */
using System;

namespace Assets.Scripts.Services
{
    public class VideoErrorEventArgs : EventArgs
    {
        public string Message { get;}

        public VideoErrorEventArgs(string message)
        {
            Message = message;
        }
    }
}
