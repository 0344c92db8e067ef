/*
 * Requests the player's level-up entries from the web service and reports them through
 * LevelUpInfoReceived. GetLevelUpInfo serializes the auth token as identityId with JsonUtility,
 * posts it to user/level/up and runs the request as a coroutine on the AsyncProcessor. A failure
 * is logged and turned into an empty array, so listeners get an event in both cases and never see
 * the exception.
 */
using System;
using Assets.Scripts.Configuration;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Errors.Exceptions;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Network.DataProviders
{
    public class LevelInfoDataProvider : ILevelInfoDataProvider, IApiDataProvider
    {
        private readonly AsyncProcessor _asyncProcessor;
        private readonly IBuildConfig _buildConfig;
        private readonly IAuthService _authService;
        
        public event EventHandler<LevelUpInfoReceivedArgs> LevelUpInfoReceived;

        public LevelInfoDataProvider(AsyncProcessor asyncProcessor, IBuildConfig buildConfig, IAuthService authService)
        {
            _asyncProcessor = asyncProcessor;
            _buildConfig = buildConfig;
            _authService = authService;
        }
        
        public void GetLevelUpInfo()
        {
            // JsonUtility handles only [Serializable] types with public fields, which is why
            // AuthBody is shaped as it is.
            var requestBodyJson = JsonUtility.ToJson(new AuthBody{identityId = _authService.Token});
			
            // This logs the whole JSON body, token included.
            Debug.LogFormat("Sending level up for user = {0}", requestBodyJson);

            var request = GameWebRequest.Post($"{_buildConfig.WebServicesBaseUrl}/user/level/up", requestBodyJson, null, _buildConfig);
			
            _asyncProcessor.StartCoroutine(request.StartRequest<LevelUpDto[]>(levelUps =>
            {
                OnLevelUpInfoReceived(new LevelUpInfoReceivedArgs(levelUps));
            }, ex =>
            {
                Debug.LogException(ex);
                OnLevelUpInfoReceived(new LevelUpInfoReceivedArgs(new LevelUpDto[0]));
            }));
        }
        
        protected virtual void OnLevelUpInfoReceived(LevelUpInfoReceivedArgs e)
        {
            LevelUpInfoReceived?.Invoke(this, e);
        }

        #region Nested Type: AuthBody

        /// <summary>
        /// identityId must stay a public field with exactly this name, because JsonUtility ignores
        /// properties and the field name becomes the JSON key.
        /// </summary>
        [Serializable]
        private class AuthBody
        {
            public string identityId;
        }

        #endregion
    }
}
