/*
 * Offers two buttons that request maintenance info, one straight from the data provider and one
 * through the maintenance service, so both paths can be triggered side by side. Results are not
 * handled here; any reaction comes from the injected objects themselves.
 */
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Maintenance;
using UnityEngine;
using Zenject;

namespace Assets.Scenes.Test
{
    public class MaintenanceTest : MonoBehaviour
    {
        private IMaintenanceInfoProvider _infoProvider;
        private IMaintenanceService _maintenanceService;

        [Inject]
        private void Init(IMaintenanceInfoProvider infoProvider, IMaintenanceService maintenanceService)
        {
            _maintenanceService = maintenanceService;
            _infoProvider = infoProvider;
        }

        void OnGUI()
        {
            if (GUILayout.Button("Get maintanance info"))
            {
                _infoProvider.GetMaintenanceInfo();
            }
            
            if (GUILayout.Button("Get m service info"))
            {
                _maintenanceService.GetMaintenanceInfo();
            }
        }
    }
}
