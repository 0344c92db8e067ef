/*
 * Makes a serialized Selectable non-interactable while the injected long-operation service reports
 * an operation in progress, and interactable again when one finishes. The handlers are hooked up
 * in the Zenject-injected Init, not in Awake.
 */
using Assets.Scripts.Scenes.LongOperation;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.UI.Utils
{
    public class LongOperationSelectableDisabler : MonoBehaviour
    {
        private ILongOperationService _longOperationService;

        [SerializeField]
        private Selectable _component;

        [Inject]
        private void Init(ILongOperationService longOperationService)
        {
            _longOperationService = longOperationService;
            _longOperationService.LongOperationFinished += OnFinish;
            _longOperationService.LongOperationStarted += OnStarted;
        }

        private void OnStarted(object sender, LongOperationArgs e)
        {
            // Unity's bool conversion treats a missing or destroyed component as false, so the
            // handler does nothing if the component is gone.
            if (!_component)
            {
                return;
            }

            _component.interactable = false;
        }

        private void OnFinish(object sender, LongOperationArgs e)
        {
            if (!_component)
            {
                return;
            }

            _component.interactable = true;
        }
    }
}
