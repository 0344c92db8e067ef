/*
 * Turns Unity's OnApplicationPause callback into the ApplicationPause event and tags each event
 * with whether pauses are currently treated as external. The external flag is set when game data
 * finishes loading or the connection drops, and cleared when the connection returns. Both switches
 * also change the screen sleep timeout. Connection changes that arrive while the app is paused are
 * ignored, so a disconnect or reconnect in the background does not change the flag reported on
 * resume.
 */
using System;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Scenes.Lobby;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Utils
{
    public class PauseStateProvider : MonoBehaviour, IPauseStateProvider
    {
        private bool _pauseState;
        private bool _isInExternalPause;
        private GameDataLoader _gameDataLoader;
        private IGameEventDispatcher _gameEventDispatcher;

        public event EventHandler<ApplicationPauseArgs> ApplicationPause;
        
        [Inject]
        private void Init(GameDataLoader gameDataLoader, IGameEventDispatcher gameEventDispatcher)
        {
            _gameEventDispatcher = gameEventDispatcher;
            _gameDataLoader = gameDataLoader;
            _gameEventDispatcher.ConnectionStatusChanged += OnConnectionStatusChanged;
            _gameDataLoader.GameDataLoaded += DisableApplicationPauseEvent;
        }

        private void OnDestroy()
        {
            _gameEventDispatcher.ConnectionStatusChanged -= OnConnectionStatusChanged;
            _gameDataLoader.GameDataLoaded -= DisableApplicationPauseEvent;
        }

        private void OnApplicationPause(bool pauseState)
        {
            // Stored so OnConnectionStatusChanged can tell whether the app is in the background.
            _pauseState = pauseState;
            Debug.Log("PauseStateProvider: About to fire ApplicationPauseEvent...");
            var state = pauseState ? "PAUSE IN (application moved to background)" : "PAUSE OUT (application restored from background)";
            Debug.LogFormat("PauseStateProvider: {0}, ExternalPause = {1}", state, _isInExternalPause);
            OnApplicationPauseEvent(new ApplicationPauseArgs(pauseState, _isInExternalPause));
        }

        private void OnConnectionStatusChanged(object sender, ConnectionStatusArgs e)
        {
            if (_pauseState)
            {
                return;
            }
            
            if (e.StatusCode == ConnectionStatusCode.Connect)
            {
                EnableApplicationPauseEvent();
            }
            else if (e.StatusCode == ConnectionStatusCode.Disconnect)
            {
                DisableApplicationPauseEvent();
            }
        }

        protected virtual void OnApplicationPauseEvent(ApplicationPauseArgs e)
        {
            // Copying the delegate to a local means the handler that was checked for null is the
            // one invoked.
            var handler = ApplicationPause;
            if (handler != null) handler(this, e);
        }
        
        public void DisableApplicationPauseEvent()
        {
            Debug.Log("PauseStateProvider: DisableApplicationPauseEvent");
            _isInExternalPause = true;
            // SystemSetting lets the device sleep again while pauses are external;
            // EnableApplicationPauseEvent restores NeverSleep.
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }

        /// <summary>
        /// Overload shaped as an EventHandler so it can subscribe directly to GameDataLoaded.
        /// </summary>
        private void DisableApplicationPauseEvent(object sender, EventArgs e)
        {
            DisableApplicationPauseEvent();
        }

        public void EnableApplicationPauseEvent()
        {
            Debug.Log("PauseStateProvider: EnableApplicationPauseEvent");
            _isInExternalPause = false;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        /// <summary>
        /// Matching overload for event subscription; this class never subscribes it to anything.
        /// </summary>
        private void EnableApplicationPauseEvent(object sender, EventArgs e)
        {
            EnableApplicationPauseEvent();
        }
    }
}
