/*
 * When Run is called, requests the arena collection from the configured web-services base URL. It
 * logs the arena count and the response type, or logs any exception that occurs.
 */
using Assets.Scripts.Configuration;
using Assets.Scripts.Domain;
using Assets.Scripts.Errors;
using Assets.Scripts.Network.Client;
using UnityEngine;
using Zenject;

namespace Assets.Scenes.Test
{
    public class GameWebRequestTest : MonoBehaviour
    {
        private GameWebRequest _request;
        private IBuildConfig _buildConfig;

        [Inject]
        private void Init(IBuildConfig buildConfig)
        {
            _buildConfig = buildConfig;
        }

        public void Run()
        {
            // A fresh ErrorService is built here instead of injected, so errors from this request
            // do not reach any container-managed error service.
            _request = GameWebRequest.Get($"{_buildConfig.WebServicesBaseUrl}/collections/arenas",
                new ErrorService(), _buildConfig);

            // The format string prints argument {1} (the arena count) before {0} (the type).
            var arenasRequest = _request.StartRequest<AvailableArenas>(
                (res) => {Debug.LogFormat("size = {1}, Type = {0}", res.GetType(), res.Arenas.Length);},
                Debug.LogException);

            // The request is driven as a coroutine of this MonoBehaviour, so it stops if this
            // object is disabled or destroyed.
            StartCoroutine(arenasRequest);
        }
    }
}
