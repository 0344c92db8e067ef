/*
 * Debug helper that subscribes to the injected game-state provider's GameStateSync event. On a GUI
 * button press it asks the provider for state, and it logs when the event arrives.
 */
using Assets.Scripts.Network.DataProviders;
using UnityEngine;
using Zenject;

namespace Assets.Scenes.Test
{
    public class GetGameStateSyncTest : MonoBehaviour
    {
        private IGameStateSyncProvider _gameStateReceiver;

        [Inject]
        private void Init(IGameStateSyncProvider gameStateReceiver)
        {
            _gameStateReceiver = gameStateReceiver;
            // The handler is subscribed at injection and never removed, so the provider keeps a
            // reference to this component.
            _gameStateReceiver.GameStateSync += OnGameStateReceived;
        }

        void OnGUI()
        {
            if (GUILayout.Button("Get state"))
            {
                Run();
            }
        }

        public void Run()
        {   
            _gameStateReceiver.GetState();
        }

        private void OnGameStateReceived(object sender, GameStateReceivedArgs gameStateReceivedArgs)
        {
            Debug.Log("Received");
        }
    }
}
