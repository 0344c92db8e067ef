/*
 * Peer that only writes each connection status change and each event's Event value to the Unity
 * log, with a DEBUG PEER prefix.
 */
using Assets.Scripts.Network.Client;
using UnityEngine;

namespace Assets.Scenes.Test
{
    class PeerDebug: IPeer
    {
        public void OnStatusChanged(ConnectionStatusCode connectionStatusCode)
        {
            Debug.LogFormat("DEBUG PEER STATUS: {0}", connectionStatusCode);
        }

        public void OnEvent(EventData eventData)
        {
            Debug.LogFormat("DEBUG PEER EVENT: {0}", eventData.Event);
        }
    }
}
