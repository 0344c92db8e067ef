/*
 * Connects the injected GWM client when the scene starts. This relies on Init having run before
 * Start.
 */
using Assets.Scripts.Network.Client;
using UnityEngine;
using Zenject;

namespace Assets.Scenes.Test
{
    public class HeartBeatTest : MonoBehaviour
    {
        private IGWMClient _client;

        [Inject]
        public void Init(IGWMClient gwmClient)
        {
            _client = gwmClient;
        }

        private void Start()
        {
            _client.Connect();
        }
    }
}
