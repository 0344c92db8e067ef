using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Assets.Scripts.Services
{
    /// <summary>
    /// Wraps the ad network's interstitial placement and turns its result into plain events that
    /// the service forwards.
    /// </summary>
    public class InterstitialVideoController
    {
        private const string PlacementId = "video";

        public event EventHandler VideoStarted;
        public event EventHandler VideoFinished;
        public event EventHandler<VideoErrorEventArgs> VideoError;

        /// <summary>
        /// Raises VideoStarted and then, from the ad's result, VideoFinished (watched or skipped)
        /// or VideoError; an ad that is not ready raises only VideoError.
        /// </summary>
        public void ShowInterstitial()
        {
            if (!Advertisement.IsReady(PlacementId))
            {
                OnVideoError(new VideoErrorEventArgs("Interstitial is not ready"));
                return;
            }

            OnVideoStarted(EventArgs.Empty);
            Advertisement.Show(PlacementId, new ShowOptions { resultCallback = InterstitialResultCallback });
        }

        private void InterstitialResultCallback(ShowResult result)
        {
            Debug.LogFormat("Interstitial result: {0}", result);
            if (result == ShowResult.Failed)
            {
                OnVideoError(new VideoErrorEventArgs(string.Empty));
                return;
            }
            OnVideoFinished(EventArgs.Empty);
        }

        protected virtual void OnVideoStarted(EventArgs e)
        {
            VideoStarted?.Invoke(this, e);
        }

        protected virtual void OnVideoFinished(EventArgs e)
        {
            VideoFinished?.Invoke(this, e);
        }

        protected virtual void OnVideoError(VideoErrorEventArgs e)
        {
            VideoError?.Invoke(this, e);
        }
    }
}
