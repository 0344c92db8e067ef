/*
 * Relays the controller's three events under its own name. The constructor subscribes, and each
 * handler re-raises the event with this service as sender and the same arguments. Dispose removes
 * the handlers again.
 */
using System;
using JetBrains.Annotations;

namespace Assets.Scripts.Services
{
    /// <summary>
    /// Forwards the interstitial controller's events, as RewardedVideoService does for rewarded
    /// videos.
    /// </summary>
    [UsedImplicitly]
    public class InterstitialVideoService : IInterstitialVideoService, IDisposable
    {
        public event EventHandler<VideoErrorEventArgs> VideoError;
        public event EventHandler VideoFinished;
        public event EventHandler VideoStarted;

        private readonly InterstitialVideoController _controller;

        public InterstitialVideoService(InterstitialVideoController controller)
        {
            _controller = controller;
            // Events start flowing as soon as the service exists; until Dispose runs, the
            // controller keeps a reference to this service through these handlers.
            _controller.VideoStarted += OnVideoStarted;
            _controller.VideoFinished += OnVideoFinished;
            _controller.VideoError += OnVideoError;
        }

        public void ShowInterstitial()
        {
            // The controller raises its events synchronously where it can, so an ad that is not
            // ready reaches VideoError listeners before this call returns.
            _controller.ShowInterstitial();
        }

        private void OnVideoStarted(object sender, EventArgs e)
        {
            VideoStarted?.Invoke(this, e);
        }

        private void OnVideoFinished(object sender, EventArgs e)
        {
            VideoFinished?.Invoke(this, e);
        }

        private void OnVideoError(object sender, VideoErrorEventArgs e)
        {
            VideoError?.Invoke(this, e);
        }

        public void Dispose()
        {
            _controller.VideoStarted -= OnVideoStarted;
            _controller.VideoFinished -= OnVideoFinished;
            _controller.VideoError -= OnVideoError;
        }
    }
}
