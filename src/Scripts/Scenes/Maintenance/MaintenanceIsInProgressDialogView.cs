/*
 * Message box that appears when the maintenance service reports that maintenance has started, and
 * reloads the first scene once it stops. Injection subscribes to both service events, and
 * OnDestroy removes both handlers so the service does not keep calling a destroyed view.
 */
using System;
using Assets.Scripts.UI;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Assets.Scripts.Scenes.Maintenance
{
    public class MaintenanceIsInProgressDialogView : MessageBoxBase
    {
        private IMaintenanceService _maintenanceService;

        [Inject]
        private void Init(IMaintenanceService maintenanceService)
        {
            _maintenanceService = maintenanceService;
            _maintenanceService.MaintenanceStarted += MaintenanceServiceOnMaintenanceStarted;
            _maintenanceService.MaintenanceStopped += MaintenanceServiceOnMaintenanceStopped;
        }
        
        protected override void OnDestroy()
        {
            base.OnDestroy();
            _maintenanceService.MaintenanceStarted -= MaintenanceServiceOnMaintenanceStarted;
            _maintenanceService.MaintenanceStopped -= MaintenanceServiceOnMaintenanceStopped;
        }

        private void MaintenanceServiceOnMaintenanceStarted(object sender, MaintenanceStartedArgs e)
        {
            // A deprecated client is left to the update dialog, which the service reaches
            // separately through ClientIsDeprecated.
            if (!e.IsClientDeprecated)
                Show();
        }

        private void MaintenanceServiceOnMaintenanceStopped(object sender, EventArgs eventArgs)
        {
            // Build index 0 restarts from the first scene, and loading it also removes this scene
            // and this dialog.
            SceneManager.LoadSceneAsync(0);
        }

        protected override void ConfirmPressedHandler()
        {
            // Confirm opens a link taken from the localization table, so the link can differ per
            // language.
            Application.OpenURL(ScriptLocalization.maintenance_is_in_progress_dialog_action_link);
        }
    }
}
