/*
 * Service-level facade over RewardedVideoController. It subscribes to all five controller events
 * and raises each again with itself as the sender, and it adds VideoRequested, which fires just
 * before each request. The player id is passed to the controller the first time user info arrives,
 * after which that subscription is dropped. Dispose removes every subscription on the controller
 * and the provider.
 */
using System;
using Assets.Scripts.Network.DataProviders;
using JetBrains.Annotations;

namespace Assets.Scripts.Services
{
    [UsedImplicitly]
    public class RewardedVideoService : IRewardedVideoService, IDisposable
    {
        public event EventHandler VideoRequested;
        public event EventHandler VideoAvailable;
        public event EventHandler VideoNotAvailable;
        public event EventHandler VideoStarted;
        public event EventHandler<VideoFinishedEventArgs> VideoFinished;
        public event EventHandler<VideoErrorEventArgs> VideoError;

        /// <summary>
        /// Reads readiness from the controller each time it is accessed.
        /// </summary>
        public bool IsVideoAvailable => _controller.IsVideoAvailable;

        private readonly RewardedVideoController _controller;
        private readonly IAsyncUserInfoProvider _userInfoProvider;

        public RewardedVideoService(RewardedVideoController controller, IAsyncUserInfoProvider userInfoProvider)
        {
            _controller = controller;
            _controller.VideoAvailable += OnVideoAvailable;
            _controller.VideoNotAvailable += OnVideoNotAvailable;
            _controller.VideoStarted += OnVideoStarted;
            _controller.VideoFinished += OnVideoFinished;
            _controller.VideoError += OnVideoError;
            _userInfoProvider = userInfoProvider;
            _userInfoProvider.Received += OnUserInfoReceived;
        }
        
        private void OnVideoRequested(object sender, EventArgs e)
        {
            OnVideoRequested(e);
        }
        
        private void OnVideoAvailable(object sender, EventArgs e)
        {
            OnVideoAvailable(e);
        }
        
        private void OnVideoNotAvailable(object sender, EventArgs e)
        {
            OnVideoNotAvailable(e);
        }

        /// <summary>
        /// Object here resolves to System.Object through the using System directive, so this
        /// matches the other handlers.
        /// </summary>
        private void OnVideoStarted(Object sender, EventArgs e)
        {
            OnVideoStarted(e);
        }

        private void OnVideoFinished(object sender, VideoFinishedEventArgs e)
        {
            OnVideoFinished(e);
        }

        private void OnVideoError(object sender, VideoErrorEventArgs e)
        {
            OnVideoError(e);
        }
        
        private void OnUserInfoReceived(object sender, UserInfoReceivedArgs e)
        {
            // Unsubscribes first, so only the first user info sets the player id and later
            // Received events are ignored.
            _userInfoProvider.Received -= OnUserInfoReceived;
            UpdatePlayerId(e.UserInfo.PlayerId);
        }

        private void UpdatePlayerId(string playerId)
        {
            _controller.UpdateUserId(playerId);
        }
        
        public void RequestVideo()
        {
            // VideoRequested fires before the controller checks readiness, so listeners see it
            // before the VideoAvailable or VideoNotAvailable for the same request.
            OnVideoRequested(EventArgs.Empty);
            _controller.RequestVideo();
        }

        public void PlayVideo()
        {
            _controller.PlayVideo();
        }

        protected virtual void OnVideoRequested(EventArgs e)
        {
            VideoRequested?.Invoke(this, e);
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

        public void Dispose()
        {
            _controller.VideoAvailable -= OnVideoAvailable;
            _controller.VideoNotAvailable -= OnVideoNotAvailable;
            _controller.VideoStarted -= OnVideoStarted;
            _controller.VideoFinished -= OnVideoFinished;
            _controller.VideoError -= OnVideoError;
            // Removing this handler again is harmless if OnUserInfoReceived already removed it,
            // because removing a delegate that is not subscribed does nothing.
            _userInfoProvider.Received -= OnUserInfoReceived;
        }
    }
}
