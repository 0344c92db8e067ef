/*
 * Shows an interstitial video, with events for its start, finish or error.
 */
using System;

namespace Assets.Scripts.Services
{
    public interface IInterstitialVideoService
    {
        event EventHandler<VideoErrorEventArgs> VideoError;
        event EventHandler VideoFinished;
        event EventHandler VideoStarted;

        void ShowInterstitial();
    }
}
