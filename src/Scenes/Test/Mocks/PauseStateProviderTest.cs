/*
 * Lets a tester fire ApplicationPause by hand through two IMGUI buttons, drawn inside a 300x300
 * area placed at (100,100).
 */
using System;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scenes.Test.Mocks
{
    public class PauseStateProviderTest:MonoBehaviour, IPauseStateProvider
    {
        public event EventHandler<ApplicationPauseArgs> ApplicationPause;
        private void OnGUI()
        {
            GUILayout.BeginArea(new Rect(100, 100, 300,300));
            // True signals going to the background and false signals coming back; both buttons
            // pass false as the second argument.
            if (GUILayout.Button("PAUSE IN (go to background)")) OnApplicationPauseEvent(new ApplicationPauseArgs(true,false));
            if (GUILayout.Button("PAUSE OUT (restore game from background)")) OnApplicationPauseEvent(new ApplicationPauseArgs(false,false));
            GUILayout.EndArea();
        }

        private void OnApplicationPauseEvent(ApplicationPauseArgs e)
        {
            // Subscribers are called only when at least one is attached.
            ApplicationPause?.Invoke(this, e);
        }

        public void DisableApplicationPauseEvent()
        {
        }

        public void EnableApplicationPauseEvent()
        {
        }
    }
}
