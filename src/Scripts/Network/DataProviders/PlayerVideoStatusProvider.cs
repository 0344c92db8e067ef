/*
 * Fetches the rewarded-video status and reports a watched video to the web service. Each call is a
 * GET run as a coroutine on the shared AsyncProcessor, and the outcome comes back as an event
 * rather than a return value. GetPlayerVideoStatus raises StatusRequestStarted before its request
 * begins and PlayerVideoStatusReceived when it ends. ClaimRewardForVideo raises only
 * ClaimRewardResultReceived. Both put the auth token into the URL as the player identifier.
 */
using System;
using Assets.Scripts.Configuration;
using Assets.Scripts.Domain.Dto;
using Assets.Scripts.Errors.Exceptions;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Network.DataProviders
{
    public class PlayerVideoStatusProvider : IPlayerVideoStatusProvider
    {
        #region Fields

        private readonly AsyncProcessor _asyncProcessor;
        private readonly IBuildConfig _buildConfig;
        private readonly IAuthService _authService;

        #endregion

        #region Events

        public event EventHandler<PlayerVideoStatusReceivedArgs> PlayerVideoStatusReceived;
        public event EventHandler StatusRequestStarted;
        public event EventHandler<ClaimRewardResultReceivedArgs> ClaimRewardResultReceived;

        #endregion

        #region Constructors

        public PlayerVideoStatusProvider(AsyncProcessor asyncProcessor, IBuildConfig buildConfig, IAuthService authService)
        {
            _asyncProcessor = asyncProcessor;
            _buildConfig = buildConfig;
            _authService = authService;
        }

        #endregion

        #region Implementation of IPlayerVideoStatusProvider

        public void GetPlayerVideoStatus()
        {
            var authKey = _authService.Token;
            var baseUrl = _buildConfig.WebServicesBaseUrl;
            // Sent as the version query parameter of the status request.
            var version = 2;

            Debug.Log("------------------------------------------------------------------------");
            Debug.LogFormat("Sending get REWARDED VIDEO STATUS for user = {0}", authKey);
            // The placeholders are out of order: {2} is the token and {1} the version, so a base
            // URL B yields B/bonus/rewarded?playerId=<token>&version=2.
            var fullUrl = string.Format("{0}/bonus/rewarded?playerId={2}&version={1}", baseUrl, version, authKey);
            Debug.LogFormat("Full Url = {0}", fullUrl);
            var request = GameWebRequest.Get(fullUrl, null, _buildConfig);
            // Raised synchronously before the coroutine starts, so listeners see it ahead of this
            // call's PlayerVideoStatusReceived.
            OnStatusRequestStarted();
            _asyncProcessor.StartCoroutine(
                request.StartRequest<PlayerVideoStatusDto>(status => OnPlayerVideoStatusReceived(new PlayerVideoStatusReceivedArgs(status)), ex =>
                {
                    Debug.LogException(ex);
                    OnPlayerVideoStatusReceived(
                        new PlayerVideoStatusReceivedArgs(new PlayerVideoStatusDto {CurrentTime = DateTime.Now, NextTime = DateTime.Now.AddHours(1)}));
                }));
        }

        public void ClaimRewardForVideo()
        {
            var authKey = _authService.Token;
            var baseUrl = _buildConfig.WebServicesBaseUrl;

            Debug.Log("------------------------------------------------------------------------");
            Debug.LogFormat("Sending get CLAIM REWARD FOR VIDEO for user = {0}", authKey);
            // Unlike the status request, the token goes in a uid parameter and no version is sent.
            var fullUrl = string.Format("{0}/bonus/rewarded/callback?uid={1}", baseUrl, authKey);
            Debug.LogFormat("Full Url = {0}", fullUrl);
            var request = GameWebRequest.Get(fullUrl, null, _buildConfig);

            // Success and failure both raise ClaimRewardResultReceived, carrying true or false. No
            // StatusRequestStarted is raised for a claim.
            _asyncProcessor.StartCoroutine(
                request.StartRequest(() => { ClaimRewardResultReceived?.Invoke(this, new ClaimRewardResultReceivedArgs(true)); }, ex =>
                {
                    Debug.LogException(ex);
                    ClaimRewardResultReceived?.Invoke(this, new ClaimRewardResultReceivedArgs(false));
                }));
        }

        #endregion

        #region Event dispatchers

        protected virtual void OnPlayerVideoStatusReceived(PlayerVideoStatusReceivedArgs e)
        {
            PlayerVideoStatusReceived?.Invoke(this, e);
        }

        protected virtual void OnStatusRequestStarted()
        {
            StatusRequestStarted?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }

    /// <summary>
    /// Event payload holding the status DTO, which is either the server's reply or the one-hour
    /// fallback built on failure.
    /// </summary>
    public class PlayerVideoStatusReceivedArgs : EventArgs
    {
        public PlayerVideoStatusDto Status { get; private set; }

        public PlayerVideoStatusReceivedArgs(PlayerVideoStatusDto status)
        {
            Status = status;
        }
    }
}
