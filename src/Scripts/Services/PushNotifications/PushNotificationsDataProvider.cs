/*
 * Registers the device's OneSignal id with the game's web service. SetOneSignalId posts the auth
 * token and the id as JSON to the onesignal endpoint under WebServicesBaseUrl, running the request
 * as a coroutine on the AsyncProcessor. When the request ends it raises
 * SetOneSignalIdResultReceived, with a null Error on success or a message on failure. Callers
 * subscribe before calling, as PushNotificationsService does.
 */
using System;
using Assets.Scripts.Configuration;
using Assets.Scripts.Errors.Exceptions;
using Assets.Scripts.Network;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Utils;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.Services.PushNotifications
{
    public class PushNotificationsDataProvider : IPushNotificationsDataProvider
    {
        private readonly AsyncProcessor _asyncProcessor;
        private readonly IBuildConfig _buildConfig;
        private readonly IAuthService _authService;

        public PushNotificationsDataProvider(AsyncProcessor asyncProcessor, IBuildConfig buildConfig, IAuthService authService)
        {
            _asyncProcessor = asyncProcessor;
            _buildConfig = buildConfig;
            _authService = authService;
        }

        public void SetOneSignalId(string oneSignalId)
        {
            // The current auth token is what the server receives as identityId.
            var identityId = _authService.Token;
            Debug.LogFormat("Sending set OneSignalId = {0} for user = {1}", oneSignalId, identityId);
            var baseUrl = _buildConfig.WebServicesBaseUrl;
            var url = $"{baseUrl}/onesignal";
            Debug.LogFormat("Full Url = {0}", url);
            var dataObj = new SetOneSignalIdRequest
            {
                identityId = identityId,
                oneSignalId = oneSignalId
            };
            var data = JsonConvert.SerializeObject(dataObj);
            var request = GameWebRequest.Post(url, data, null, _buildConfig);
            // The outcome is reported only through SetOneSignalIdResultReceived from the request
            // callbacks; this method returns nothing.
            _asyncProcessor.StartCoroutine(request.StartRequest(
                () => OnSetOneSignalIdResultReceived(new SetOneSignalIdResultReceivedArgs(null)),
                ex =>
                {
                    // A 404 becomes "Player not found" and is not logged; any other failure is
                    // logged and passes on its exception message. A null Error always means
                    // success.
                    if (ex.ResponseCode == 404)
                    {
                        OnSetOneSignalIdResultReceived(new SetOneSignalIdResultReceivedArgs("Player not found"));
                    }
                    else
                    {
                        Debug.LogException(ex);
                        OnSetOneSignalIdResultReceived(new SetOneSignalIdResultReceivedArgs(ex.Message));
                    }
                }));
        }

        public event EventHandler<SetOneSignalIdResultReceivedArgs> SetOneSignalIdResultReceived;

        /// <summary>
        /// The field names are lower-case so that Newtonsoft serialisation writes identityId and
        /// oneSignalId as the JSON keys.
        /// </summary>
        private class SetOneSignalIdRequest
        {
            public string identityId;
            public string oneSignalId;
        }
        
        private void OnSetOneSignalIdResultReceived(SetOneSignalIdResultReceivedArgs args)
        {
            SetOneSignalIdResultReceived?.Invoke(this, args);
        }
    }
}
