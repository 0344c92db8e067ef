/*
 * Wraps Unity Ads rewarded video for the "rewardedVideo" placement and turns its outcomes into
 * .NET events. RequestVideo answers at once with VideoAvailable or VideoNotAvailable. PlayVideo
 * raises VideoStarted and shows the ad with the player id set through UpdateUserId. The result
 * callback then maps Finished, Skipped and Failed to VideoFinished or VideoError.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Assets.Scripts.Services
{
    public class RewardedVideoController : MonoBehaviour
    {
        private const string PlacementId = "rewardedVideo";

        public event EventHandler VideoAvailable;
        public event EventHandler VideoNotAvailable;
        public event EventHandler VideoStarted;
        public event EventHandler<VideoFinishedEventArgs> VideoFinished;
        public event EventHandler<VideoErrorEventArgs> VideoError;

        public bool IsVideoAvailable => Advertisement.IsReady(PlacementId);

        /// <summary>
        /// Sent as gamerSid with each show; it stays null until UpdateUserId is called.
        /// </summary>
        private string _playerId;

        public void UpdateUserId(string playerId)
        {
            _playerId = playerId;
        }

        public void RequestVideo()
        {
            if (Advertisement.IsReady(PlacementId))
            {
                OnVideoAvailable(EventArgs.Empty);
                return;
            }

            OnVideoNotAvailable(EventArgs.Empty);
        }

        public void PlayVideo()
        {
            // When this readiness check fails, nothing is shown and no event is raised at all.
            if (Advertisement.IsReady())
            {
                // VideoStarted is raised before Show is called.
                OnVideoStarted(EventArgs.Empty);
                var options = new ShowOptions
                {
                    resultCallback = RewardedVideoResultCallback,
                    gamerSid = _playerId
                };
                Advertisement.Show(PlacementId, options);
            }
        }

        private void RewardedVideoResultCallback(ShowResult result)
        {
            // Skipped still raises VideoFinished, but with IsFinished false; only Failed raises
            // VideoError, with an empty message.
            switch (result)
            {
                case ShowResult.Finished:
                    OnVideoFinished(new VideoFinishedEventArgs(true));
                    break;
                case ShowResult.Skipped:
                    OnVideoFinished(new VideoFinishedEventArgs(false));
                    break;
                case ShowResult.Failed:
                    OnVideoError(new VideoErrorEventArgs(string.Empty));
                    break;
            }
        }

        protected virtual void OnVideoAvailable(EventArgs e)
        {
            VideoAvailable?.Invoke(this, e);
        }

        protected virtual void OnVideoNotAvailable(EventArgs e)
        {
            VideoNotAvailable?.Invoke(this, e);
        }

        protected virtual void OnVideoStarted(EventArgs e)
        {
            VideoStarted?.Invoke(this, e);
        }

        protected virtual void OnVideoFinished(VideoFinishedEventArgs e)
        {
            VideoFinished?.Invoke(this, e);
        }

        protected virtual void OnVideoError(VideoErrorEventArgs e)
        {
            VideoError?.Invoke(this, e);
        }
    }

    /// <summary>
    /// IsFinished is true when the video was watched to the end and false when it was skipped.
    /// </summary>
    public class VideoFinishedEventArgs : EventArgs
    {
        public bool IsFinished { get; }

        public VideoFinishedEventArgs(bool isFinished)
        {
            IsFinished = isFinished;
        }
    }
}
