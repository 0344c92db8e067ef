using System;
using Assets.Scripts.Configuration;
using Assets.Scripts.Domain.Dto;
using Assets.Scripts.Errors;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Network.DataProviders
{
    /// <summary>
    /// Gets the server's clock from the web service. ServerTimeUtc runs on from the last answer by the local clock;
    /// before the first answer it is the local UTC time.
    /// </summary>
    public class ServerTimeProvider : IServerTimeProvider
    {
        private readonly AsyncProcessor _asyncProcessor;
        private readonly IErrorService _errorService;
        private readonly IBuildConfig _buildConfig;
        private TimeSpan _offset = TimeSpan.Zero;

        public event EventHandler<ServerTimeReceivedArgs> ServerTimeReceived;

        public DateTime ServerTimeUtc
        {
            get { return DateTime.UtcNow + _offset; }
        }

        public ServerTimeProvider(AsyncProcessor asyncProcessor, IErrorService errorService, IBuildConfig buildConfig)
        {
            _asyncProcessor = asyncProcessor;
            _errorService = errorService;
            _buildConfig = buildConfig;
        }

        public void GetServerTime()
        {
            var url = $"{_buildConfig.WebServicesBaseUrl}/server/time";
            Debug.LogFormat("Sending get SERVER TIME, url = {0}", url);

            var request = GameWebRequest.Get(url, null, _buildConfig);
            _asyncProcessor.StartCoroutine(request.StartRequest<ServerTimeDto>(time =>
            {
                // A time sent with an offset arrives converted to local time; one without is taken as UTC.
                var serverTime = time.CurrentUtcTime.Kind == DateTimeKind.Local ? time.CurrentUtcTime.ToUniversalTime() : time.CurrentUtcTime;
                _offset = serverTime - DateTime.UtcNow;
                OnServerTimeReceived(new ServerTimeReceivedArgs(time));
            }, ex =>
            {
                Debug.LogException(ex);
                _errorService.RegisterError(ex, false);
            }));
        }

        protected virtual void OnServerTimeReceived(ServerTimeReceivedArgs e)
        {
            ServerTimeReceived?.Invoke(this, e);
        }
    }
}
