/*
 * Checks the web service for maintenance status and raises MaintenanceInfoReceived with the
 * result. The GET to maintenance/check runs as a coroutine on the AsyncProcessor. On failure no
 * event is raised; the exception is logged and registered with the error service with the flag set
 * to true.
 */
using System;
using Assets.Scripts.Configuration;
using Assets.Scripts.Domain.Dto;
using Assets.Scripts.Errors;
using Assets.Scripts.Errors.Exceptions;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Network.DataProviders
{
	public class MaintenanceInfoProvider : IMaintenanceInfoProvider, IApiDataProvider
	{
		private readonly AsyncProcessor _asyncProcessor;
		private readonly IErrorService _errorService;
		private readonly IBuildConfig _buildConfig;
        
		public event EventHandler<MaintenanceInfoReceivedArgs> MaintenanceInfoReceived;

		public MaintenanceInfoProvider(AsyncProcessor asyncProcessor, IErrorService errorService, IBuildConfig buildConfig)
		{
			_asyncProcessor = asyncProcessor;
			_errorService = errorService;
			_buildConfig = buildConfig;
		}

		public void GetMaintenanceInfo()
		{
			Debug.LogFormat("Sending GET MaintenanceCheck");
			
			// The interpolated constant yields B/maintenance/check for base URL B.
			var request = GameWebRequest.Get($"{_buildConfig.WebServicesBaseUrl}/{"maintenance/check"}", null, _buildConfig);
			
			_asyncProcessor.StartCoroutine(request.StartRequest<MaintenanceInfoDto>(maintenanceInfo =>
			{
				OnMaintenanceInfoReceived(new MaintenanceInfoReceivedArgs(maintenanceInfo));
			}, ex =>
			{
				Debug.LogException(ex);
				// Because no event fires here, a listener waiting on MaintenanceInfoReceived never
				// learns of the failure through that event.
				_errorService.RegisterError(ex, true);
			}));
		}
		
		protected virtual void OnMaintenanceInfoReceived(MaintenanceInfoReceivedArgs e)
		{
			MaintenanceInfoReceived?.Invoke(this, e);
		}
	}
}
