/*
 * Initialises the injected FbService on Start and draws two buttons. One logs the login state and
 * the token; the other starts a login and logs the result when the login finishes.
 */
using Assets.Scripts.Scenes.Start;
using UnityEngine;
using Zenject;

namespace Assets.Scenes.Test
{
    public class FbServiceTest : MonoBehaviour
    {
        private FbService _fbService;

        [Inject]
        void Init(FbService fbService)
        {
            _fbService = fbService;
        }

        void Start()
        {
            _fbService.Init();
        }

        void OnGUI() {
			if (GUILayout.Button("Show current token")) {
				Debug.LogFormat("Is logged: {0}, token: {1}", _fbService.IsLoggedIn, _fbService.Token);
			}

			if (GUILayout.Button("Login")) {
				_fbService.LoginFinished += (sender, args) => Debug.LogFormat("login result: {0}", _fbService.IsLoggedIn);
				_fbService.StartLogin(null);
			}
		}
    }
}
