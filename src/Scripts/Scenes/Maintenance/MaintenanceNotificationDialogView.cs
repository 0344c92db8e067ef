/*
 * Message box that warns about upcoming maintenance and closes itself once maintenance starts. It
 * is driven by two maintenance service events, which it subscribes to on injection and drops in
 * OnDestroy.
 */
using System;
using Assets.Scripts.UI;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.Maintenance
{
    public class MaintenanceNotificationDialogView : MessageBoxBase
    {
        private IMaintenanceService _maintenanceService;
        private DateTime? _startTime;

        [Inject]
        private void Init(IMaintenanceService maintenanceService)
        {
            _maintenanceService = maintenanceService;
            _maintenanceService.MaintenanceIsComming += MaintenanceServiceOnMaintenanceIsComming;
            _maintenanceService.MaintenanceStarted += MaintenanceServiceOnMaintenanceStarted;
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            _maintenanceService.MaintenanceIsComming -= MaintenanceServiceOnMaintenanceIsComming;
            _maintenanceService.MaintenanceStarted -= MaintenanceServiceOnMaintenanceStarted;
        }

        /// <summary>
        /// The handler takes plain EventArgs, which the MaintenanceStarted delegate accepts through
        /// parameter contravariance.
        /// </summary>
        private void MaintenanceServiceOnMaintenanceStarted(object sender, EventArgs eventArgs)
        {
            Close();
        }

        private void MaintenanceServiceOnMaintenanceIsComming(object sender, MaintenanceIsCommingArgs args)
        {
            // Deprecated clients get the update dialog instead of this warning.
            if (!args.IsClientDeprecated)
                Show();
        }
    }
}
