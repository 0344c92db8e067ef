/*
 * Message box shown when the maintenance service reports that the client is deprecated; confirming
 * opens the app's store page. It subscribes on injection and unsubscribes on destroy.
 */
using Assets.Scripts.UI;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.Maintenance
{
    public class ShouldBeUpdatedDialog : MessageBoxBase
    {
        public const string StoreUrl = "https://play.google.com/store/apps/details?id=com.allanix.wordclub";

        private IMaintenanceService _maintenanceService;

        [Inject]
        private void Init(IMaintenanceService maintenanceService)
        {
            _maintenanceService = maintenanceService;
            _maintenanceService.ClientIsDeprecated += MaintenanceServiceOnClientIsDeprecated;
        }

        private void MaintenanceServiceOnClientIsDeprecated(object sender, System.EventArgs eventArgs)
        {
            Show();
        }

        protected override void ConfirmPressedHandler()
        {
            Application.OpenURL(StoreUrl);
        }

        protected override void OnDestroy()
        {
            // Covers a view destroyed before injection ran, when the service field is still null.
            if (_maintenanceService != null)
            {
                _maintenanceService.ClientIsDeprecated -= MaintenanceServiceOnClientIsDeprecated;
            }
            // Handlers are removed before base cleanup, so no service event reaches the view while
            // it is being torn down.
            base.OnDestroy();
        }
    }
}
