/*
 * Sends the daily-quest web requests for the signed-in player and turns the replies into models.
 * Each public method joins the build config's base URL with a fixed path and uses the auth token
 * as the player identifier. The GET appends the token to the path; the POSTs put it as playerId in
 * a JSON body next to the quest id. Every request runs as a coroutine on the shared
 * AsyncProcessor. Fetched quests reach listeners through QuestsReceived, and change and approve
 * results go to the caller's callback. Taking a reward calls the callback with a weekly quest
 * model and then raises DailyQuestRewardTaked. The error handler here only logs the exception.
 */
using System;
using Assets.Scripts.Configuration;
using Assets.Scripts.Errors;
using Assets.Scripts.Errors.Exceptions;
using Assets.Scripts.Network;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Quests.Model;
using Assets.Scripts.Utils;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.Quests.Provider
{
    public class QuestsProvider : IQuestsProvider
    {
        /// <summary>
        /// Both events start with an empty handler, so Invoke never meets a null delegate even when
        /// nobody has subscribed.
        /// </summary>
        public event Action<QuestsModel> QuestsReceived = _ => {};
        public event Action<DailyQuestModel> DailyQuestRewardTaked = _ => {};
        
        private readonly IErrorService _errorService;
        private readonly IAuthService _authService;
        private readonly IBuildConfig _buildConfig;
        private readonly AsyncProcessor _asyncProcessor;
        /// <summary>
        /// Holds the running quest fetch so that a new GetQuests call can cancel the earlier one.
        /// </summary>
        private Coroutine _getQuestsCoroutine;
        private Coroutine _postTakingRewardCoroutine;

        private const string GET_QUESTS_URL = "/quest/daily/";
        private const string POST_CHANGE_QUEST_URL = "/quest/daily/change";
        private const string POST_TAKING_REWARD_URL = "/quest/daily/take";
        private const string POST_APPROVE_QUEST_URL = "/quest/daily/approve";

        public QuestsProvider(IAuthService authService, IErrorService errorService, IBuildConfig buildConfig, AsyncProcessor asyncProcessor)
        {
            _buildConfig = buildConfig;
            _authService = authService;
            _errorService = errorService;
            _asyncProcessor = asyncProcessor;
        }
        
        /// <summary>
        /// A null reply raises nothing, so listeners keep whatever quest list they last received.
        /// </summary>
        private void GetQuestsSuccessHandler(DailyQuestResponse data)
        {
            if (data is not null)
            {
                QuestsReceived.Invoke(new QuestsModel(data));
            }
        }
        
        private void RequestErrorHandler(GameWebRequestException exp)
        {
            Debug.LogException(exp);
        }

        public void GetQuests()
        {
            var tokenValue = _authService.Token;
            Debug.Log("Sending get quests for current user");
            // The token is appended to the path, giving base URL + "/quest/daily/" + token; the
            // log line below prints the URL without it.
            var url = _buildConfig.WebServicesBaseUrl + GET_QUESTS_URL + tokenValue;
            Debug.LogFormat("Full Url = {0}", _buildConfig.WebServicesBaseUrl + GET_QUESTS_URL);
            var loader = GameWebRequest.Get(url, _errorService, _buildConfig);
            // Stopping the earlier fetch means only the latest request can raise QuestsReceived; a
            // stopped request never reaches either handler.
            if (_getQuestsCoroutine is not null)
            {
                _asyncProcessor.StopCoroutine(_getQuestsCoroutine);
            }
            _getQuestsCoroutine = _asyncProcessor.StartCoroutine(loader.StartRequest<DailyQuestResponse>(GetQuestsSuccessHandler, RequestErrorHandler)); 
        }
        
        public void PostChangeQuest(string questId, Action<DailyQuestModel> successCallBack)
        {
            var tokenValue = _authService.Token;
            Debug.Log("Sending post changing quest for current user");
            var url = _buildConfig.WebServicesBaseUrl + POST_CHANGE_QUEST_URL;
            Debug.LogFormat("Full Url = {0}", url);
            var newData = new DailyQuestRequest
            {
                playerId = tokenValue,
                questId = questId
            };
            var body = JsonConvert.SerializeObject(newData);
            var loader = GameWebRequest.Post(url, body, _errorService, _buildConfig);
            // POST coroutines are not tracked, so overlapping calls all run and each can invoke
            // its own callback; the callback is skipped when the reply is null.
            _asyncProcessor.StartCoroutine(loader.StartRequest<DailyQuestEntry>(data => {
                if (data is not null)
                {
                    successCallBack.Invoke(new DailyQuestModel(data));
                }
            }, RequestErrorHandler));
        }
        
        public void PostTakingReward(DailyQuestModel questData, Action<WeeklyQuestModel> successCallBack)
        {
            var tokenValue = _authService.Token;
            Debug.Log("Sending post taking reward from daily quest for current user");
            var url = _buildConfig.WebServicesBaseUrl + POST_TAKING_REWARD_URL;
            Debug.LogFormat("Full Url = {0}", url);
            var newData = new DailyQuestRequest
            {
                playerId = tokenValue,
                questId = questData.ID
            };
            var body = JsonConvert.SerializeObject(newData);
            var loader = GameWebRequest.Post(url, body, _errorService, _buildConfig);
            // Order matters for listeners: the caller sees the new weekly model first, then
            // DailyQuestRewardTaked fires with the daily model that was passed in, not with server
            // data. Both are skipped on a null reply.
            _asyncProcessor.StartCoroutine(loader.StartRequest<WeeklyQuestEntry>(data => {
                if (data is not null)
                {
                    successCallBack.Invoke(new WeeklyQuestModel(data));
                    DailyQuestRewardTaked.Invoke(questData);
                }
            }, RequestErrorHandler));
        }
        
        /// <summary>
        /// Same request shape as PostChangeQuest, differing only in the path.
        /// </summary>
        public void PostApproveQuest(string questId, Action<DailyQuestModel> successCallBack)
        {
            var tokenValue = _authService.Token;
            Debug.Log("Sending post approve daily quest for current user");
            var url = _buildConfig.WebServicesBaseUrl + POST_APPROVE_QUEST_URL;
            Debug.LogFormat("Full Url = {0}", url);
            var newData = new DailyQuestRequest
            {
                playerId = tokenValue,
                questId = questId
            };
            var body = JsonConvert.SerializeObject(newData);
            var loader = GameWebRequest.Post(url, body, _errorService, _buildConfig);
            _asyncProcessor.StartCoroutine(loader.StartRequest<DailyQuestEntry>(data => {
                if (data is not null)
                {
                    successCallBack.Invoke(new DailyQuestModel(data));
                }
            }, RequestErrorHandler));
        }
    }
}
