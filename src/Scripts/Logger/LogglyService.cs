/*
 * Sends log messages to a remote HTTP log endpoint, but only once user info has arrived with
 * LogEnabled true. The flag starts unset and is replaced by each user-info event, so logging can
 * be switched on or off at runtime. Each allowed message becomes one form POST run as a coroutine
 * on the AsyncProcessor.
 */
using System;
using System.Collections;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.Networking;

namespace Assets.Scripts.Logger
{
    public class LogglyService : ILogService, IDisposable
    {
        private bool? _logEnabled;
        private readonly IAsyncUserInfoProvider _userInfoProvider;
        private readonly AsyncProcessor _asyncProcessor;

        public LogglyService(IAsyncUserInfoProvider userInfoProvider, AsyncProcessor asyncProcessor)
        {
            _userInfoProvider = userInfoProvider;
            _asyncProcessor = asyncProcessor;
            _userInfoProvider.Received += UserInfoProviderOnReceived;
        }

        public void Dispose()
        {
            _userInfoProvider.Received -= UserInfoProviderOnReceived;
        }

        private void UserInfoProviderOnReceived(object sender, UserInfoReceivedArgs args)
        {
            _logEnabled = args.UserInfo.LogEnabled;
        }

        public void Log(LogMessage logMessage)
        {
            // Messages logged before any user info arrives are dropped, not buffered.
            if (!_logEnabled.HasValue || !_logEnabled.Value)
            {
                return;
            }
            _asyncProcessor.StartCoroutine(LogRemote(logMessage));
        }

        private IEnumerator LogRemote(LogMessage logMessage)
        {
            const string customerToken = "YOUR_LOGGLY_CUSTOMER_TOKEN";
            const string tag = "GWM";
            var url = Configuration.StandInUrl.Replace($"https://logs-01.loggly.com/inputs/{customerToken}/{tag}/Unity3D");
            // The form carries the log level name, message, stack trace, device model and player
            // token.
            var form = new WWWForm();
            form.AddField("LEVEL", logMessage.LogType.ToString());
            form.AddField("Message", logMessage.Message);
            form.AddField("Stack_Trace", logMessage.Stacktrace);
            form.AddField("Device", logMessage.Device);
            form.AddField("PlayerId", logMessage.PlayerId);

            // The request is disposed once the send completes; the response is not inspected.
            using (var request = UnityWebRequest.Post(url, form))
            {
                yield return request.Send();
            }
        }
    }
}
