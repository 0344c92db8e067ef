/*
 * Two GUI buttons start and finish a LobbyRestRequest long operation on the injected service. This
 * lets a tester pair or unbalance the calls by hand.
 */
using Assets.Scripts.Scenes;
using Assets.Scripts.Scenes.LongOperation;
using UnityEngine;
using Zenject;

namespace Assets.Scenes.Test
{
    public class LongOperationServiceTest : MonoBehaviour
    {
        private ILongOperationService _longOperationService;

        [Inject]
        private void Init(ILongOperationService longOperationService)
        {
            _longOperationService = longOperationService;
        }

        void OnGUI()
        {
            if (GUILayout.Button("Start operation"))
            {
                // Pressing Start repeatedly without Finish sends repeated starts for the same
                // operation type; how they are counted is left to the service.
                _longOperationService.StartLongOperation(LongOperationType.LobbyRestRequest);
            }

            if (GUILayout.Button("Finish operation"))
            {
                _longOperationService.FinishLongOperation(LongOperationType.LobbyRestRequest);
            }
        }
    }
}
