/*
 * Reloads the first scene when the app resumes from a pause that was not marked external. Zenject
 * calls Init, which waits for the game controller's ApplicationStarted event before subscribing to
 * pause events, so pauses before start are ignored. The _binded flag keeps repeated start events
 * from adding a second subscription.
 */
using System;
using Assets.Scripts.Scenes.Domain;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Assets.Scripts.Utils
{
    public class PauseHandler : IDisposable
    {
        private IPauseStateProvider _pauseStateProvider;
        private IGameController _gameController;

        private bool _binded;

        [Inject]
        private void Init(IPauseStateProvider pauseStateProvider, IGameController gameController)
        {
            _gameController = gameController;
            _pauseStateProvider = pauseStateProvider;
            _gameController.ApplicationStarted += GameControllerOnApplicationStarted;
        }

        public void Dispose()
        {
            _gameController.ApplicationStarted -= GameControllerOnApplicationStarted;
        }

        private void GameControllerOnApplicationStarted(object sender, EventArgs eventArgs)
        {
            Bind();
        }

        private void Bind()
        {
            if (_binded)
            {
                return;
            }

            _binded = true;
            _pauseStateProvider.ApplicationPause += OnPauseEvent;
        }

        private void OnPauseEvent(object sender, ApplicationPauseArgs e)
        {
            if (e.IsExternal)
            {
                return;
            }
            
            Debug.LogFormat("PauseHandler: Detected pause state changing to PAUSE = {0}", e.IsPause);

            if (!e.IsPause)
            {
                Debug.LogFormat("PauseHandler: Reloading scene...");
                // Loads the scene at build index 0 asynchronously, replacing the current scene.
                SceneManager.LoadSceneAsync(0);
            }
        }
    }
}
