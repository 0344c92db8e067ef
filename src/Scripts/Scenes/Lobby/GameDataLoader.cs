/*
 * Loads the user profile, all resources and achievements in parallel and raises GameDataLoaded
 * once both the profile and the resources have arrived. Each completion handler unsubscribes
 * itself and sets its flag before CheckData tests both. A coroutine run through AsyncProcessor
 * reports a lost connection if they are not both in after about thirty seconds. Achievements are
 * requested but not awaited.
 */
using System;
using System.Collections;
using Assets.Scripts.Achievements;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Scenes.Lobby
{
    public class GameDataLoader
    {
        private readonly IResourceService _resourceService;
        private readonly IAsyncUserInfoProvider _userInfoProvider;
        private readonly IUserAchievementsService _userAchievementsService;
        private readonly AsyncProcessor _asyncProcessor;
        private readonly ConnectionLostHandler _connectionLostHandler;
        public event EventHandler GameDataLoaded;
        
        public GameDataLoader(IResourceService resourceService,
                              IAsyncUserInfoProvider userInfoProvider,
                              IUserAchievementsService userAchievementsService,
                              AsyncProcessor asyncProcessor,
                              ConnectionLostHandler connectionLostHandler)
        {
            _resourceService = resourceService;            
            _connectionLostHandler = connectionLostHandler;            
            _asyncProcessor = asyncProcessor;
            _userInfoProvider = userInfoProvider;
            _userAchievementsService = userAchievementsService;
        }

        private bool _isUserLoaded;
        private bool _isResourcesLoaded;

        /// <summary>
        /// True only after both handlers have fired since the last ResetFlags.
        /// </summary>
        private bool IsAllDataLoaded
        {
            get { return _isUserLoaded && _isResourcesLoaded; }
        }

        private void ResetFlags()
        {
            _isUserLoaded = _isResourcesLoaded = false;
        }

        private void CheckData()
        {
            if (IsAllDataLoaded)
            {
                OnGameDataLoaded();
            }
        }

        public void LoadGameData()
        {
            Debug.Log("GameDataLoader: starting load all game data resources....");
            // Clears flags from any earlier load so a new load waits for fresh answers.
            ResetFlags();
            _resourceService.AllResourcesReceived += OnResourcesLoaded;
            _userInfoProvider.Received += OnUserDataReceived;

            // This class is not a MonoBehaviour, so the timeout coroutine runs on AsyncProcessor.
            _asyncProcessor.StartCoroutine(StartTimeout());
            _userInfoProvider.GetUserProfile(true);
            _resourceService.LoadAllResources();
            _userAchievementsService.GetAllAchievements();
        }

        private IEnumerator StartTimeout()
        {
            int timeoutSec = 30; //half a minute
            // Checks once per second; the body runs 30 times because the decrement comes before
            // the test, and finishing early ends the coroutine without a report.
            do
            {
                yield return new WaitForSeconds(1);
                if (IsAllDataLoaded)
                {
                    yield break;
                }
            }while(--timeoutSec > 0);
            
            _connectionLostHandler.NotifyConnectionLost();
        }

        private void OnResourcesLoaded(object sender,
                                       AllResourcesReceivedArgs e)
        {
            // Unsubscribes on the first call so later resource broadcasts do not count toward
            // another load.
            _resourceService.AllResourcesReceived -= OnResourcesLoaded;
            _isResourcesLoaded = true;
            CheckData();
        }

        private void OnUserDataReceived(object sender,
                                        UserInfoReceivedArgs e)
        {
            _userInfoProvider.Received -= OnUserDataReceived;
            _isUserLoaded = true;
            CheckData();
        }

        protected virtual void OnGameDataLoaded()
        {
            GameDataLoaded?.Invoke(this, EventArgs.Empty);
        }
    }
}
