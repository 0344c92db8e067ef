/*
 * Rewarded video flow: request and play a video, with an availability flag and events for request,
 * availability, start, finish and error.
 */
using System;

namespace Assets.Scripts.Services
{
    public interface IRewardedVideoService
    {
        event EventHandler VideoRequested;
        event EventHandler VideoAvailable;
        event EventHandler VideoNotAvailable;
        event EventHandler VideoStarted;
        event EventHandler<VideoFinishedEventArgs> VideoFinished;
        event EventHandler<VideoErrorEventArgs> VideoError;

        bool IsVideoAvailable { get; }

        void RequestVideo();

        void PlayVideo();
    }
}
