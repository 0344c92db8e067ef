/*
 * Fetches and claims the hourly bonus through the web service and reports each result through an
 * event. Both methods build the same bonus/hourly URL with the auth token as playerId and version
 * 1, then run the request as a coroutine on the AsyncProcessor. GetNextBonusTime uses GET, while
 * DoBonusClaim uses POST with an empty JSON object. On failure both still raise their event, using
 * data made locally, so listeners get a reply either way. Only a failed claim is also passed to
 * the error service.
 */
using System;
using Assets.Scripts.Configuration;
using Assets.Scripts.Domain.Dto;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Errors;
using Assets.Scripts.Errors.Exceptions;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Network.DataProviders
{
    public class HourlyBonusInfoProvider : IHourlyBonusInfoProvider, IApiDataProvider
    {
        private readonly AsyncProcessor _asyncProcessor;
        private readonly IErrorService _errorService;
        private readonly IBuildConfig _buildConfig;
        private readonly IAuthService _authService;
        
        public event EventHandler<NextBonusTimeReceivedArgs> NextBonusTimeReceived;
        public event EventHandler<BonusClaimReceivedArgs> BonusClaimReceived;

        public HourlyBonusInfoProvider(AsyncProcessor asyncProcessor, IErrorService errorService, IBuildConfig buildConfig, IAuthService authService)
        {
            _asyncProcessor = asyncProcessor;
            _errorService = errorService;
            _buildConfig = buildConfig;
            _authService = authService;
        }

        public void GetNextBonusTime()
        {
            var token = _authService.Token;
            var webServicesBaseUrl = _buildConfig.WebServicesBaseUrl;
            var apiVersion = 1;
            
            Debug.LogFormat("Sending get NEXT BONUS TIME for user = {0}", token);

            // For base URL B this becomes B/bonus/hourly?playerId=<token>&version=1.
            var fullUrl = $"{webServicesBaseUrl}/bonus/hourly?playerId={token}&version={apiVersion}";

            Debug.LogFormat("Full Url = {0}", fullUrl);
			
            var request = GameWebRequest.Get(fullUrl, null, _buildConfig);
			
            _asyncProcessor.StartCoroutine(request.StartRequest<BonusNextTimeDto>(x =>
            {
                OnNextBonusTimeReceived(new NextBonusTimeReceivedArgs(x));
            }, ex =>
            {
                Debug.LogException(ex);
                // The fallback uses the local clock and puts the next bonus one hour away; a
                // failure at 14:05 gives NextTime 15:05.
                OnNextBonusTimeReceived(new NextBonusTimeReceivedArgs(new BonusNextTimeDto()
                {
                    CurrentTime = DateTime.Now, 
                    NextTime = DateTime.Now.AddHours(1)
                }));
            }));
        }

        public void DoBonusClaim()
        {
            var token = _authService.Token;
            var webServicesBaseUrl = _buildConfig.WebServicesBaseUrl;
            var apiVersion = 1;
            
            Debug.LogFormat("Sending BONUS CLAIM for user = {0}", token);

            var fullUrl = $"{webServicesBaseUrl}/bonus/hourly?playerId={token}&version={apiVersion}";

            Debug.LogFormat("Full Url = {0}", fullUrl);
			
            // The URL is the same as in the GET; the POST with body "{}" is what makes this a
            // claim rather than a query.
            var request = GameWebRequest.Post(fullUrl, "{}", null, _buildConfig);
			
            _asyncProcessor.StartCoroutine(request.StartRequest<BonusClaimDto>(bonus =>
            {
                OnBonusClaimReceived(new BonusClaimReceivedArgs(bonus));
            }, ex =>
            {
                Debug.LogException(ex);
                // The fallback claim schedules the next time 10 seconds later and holds a bonus
                // with PriceSC 0 and an empty Counts array.
                OnBonusClaimReceived(new BonusClaimReceivedArgs(new BonusClaimDto()
                {
                    CurrentTime = DateTime.Now, NextTime = DateTime.Now.AddSeconds(10),
                    Bonus = new ConsumableResource(){Info= new ResourceInfoDto(){PriceSC = 0}, Counts = new StackCount[0]}
                }));
                // This runs after the event, so listeners already hold the fallback data when the
                // error is registered.
                _errorService.RegisterError(ex, false);
            }));
        }

        protected virtual void OnNextBonusTimeReceived(NextBonusTimeReceivedArgs e)
        {
            NextBonusTimeReceived?.Invoke(this, e);
        }
        
        protected virtual void OnBonusClaimReceived(BonusClaimReceivedArgs e)
        {
            BonusClaimReceived?.Invoke(this, e);
        }
    }
}
