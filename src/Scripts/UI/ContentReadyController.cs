/*
 * Forwards the resource service's all-resources-received event to AllContentIsReady, so listeners
 * set in the inspector run once every resource has arrived. The subscription is made when Zenject
 * injects the service.
 */
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;
using UnityEngine;
using UnityEngine.Events;
using Zenject;

namespace Assets.Scripts.UI
{
    public class ContentReadyController : MonoBehaviour
    {
        public UnityEvent AllContentIsReady;

        private IResourceService _resourceService;

        [Inject]
        private void Init(IResourceService resourceService)
        {
            _resourceService = resourceService;
            _resourceService.AllResourcesReceived += OnReceived;
        }

        private void OnReceived(object sender, AllResourcesReceivedArgs e)
        {
            // A null event is skipped rather than invoked.
            if (AllContentIsReady != null)
            {
                AllContentIsReady.Invoke();
            }
        }
    }

}
