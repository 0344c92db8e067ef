using System;
using System.Collections;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.Scenes.Lobby;
using Assets.Scripts.Scenes.Maintenance;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.Start
{
    /// <summary>
    /// Main scene component that sets the app going once the scene has started: application started (loading
    /// screen), maintenance checks, login, the first lobby load with the game data, then the lobby. Last, once an
    /// arena was ever chosen, it asks the server for the player's state, so a game, search or playoff running before
    /// the app's reload is restored.
    /// </summary>
    public class AppStarter : MonoBehaviour
    {
        private IGameController _gameController;
        private ProfileManager _profileManager;
        private GameDataLoader _gameDataLoader;
        private MaintenanceMonitor _maintenanceMonitor;
        private IGameStateSyncProvider _syncProvider;

        [Inject]
        private void Init(IGameController gameController,
                          ProfileManager profileManager,
                          GameDataLoader gameDataLoader,
                          MaintenanceMonitor maintenanceMonitor,
                          IGameStateSyncProvider syncProvider)
        {
            _gameController = gameController;
            _profileManager = profileManager;
            _gameDataLoader = gameDataLoader;
            _maintenanceMonitor = maintenanceMonitor;
            _syncProvider = syncProvider;
        }

        private void Start()
        {
            StartCoroutine(Run());
        }

        private void OnDestroy()
        {
            if (_profileManager != null)
            {
                _profileManager.GameUserLoggedIn -= OnGameUserLoggedIn;
                _gameDataLoader.GameDataLoaded -= OnGameDataLoaded;
            }
        }

        /// <summary>
        /// Waits one frame, so every component of the scene has run its Start first.
        /// </summary>
        private IEnumerator Run()
        {
            yield return null;
            _gameController.NotifyApplicationStarted();
            _maintenanceMonitor.StartMonitoring();
            _profileManager.GameUserLoggedIn += OnGameUserLoggedIn;
            _profileManager.Login();
        }

        /// <summary>
        /// Only the first login loads the lobby; later ones (a bound Facebook or Google account) keep it.
        /// </summary>
        private void OnGameUserLoggedIn(object sender, GameUserIsReadyArgs e)
        {
            _profileManager.GameUserLoggedIn -= OnGameUserLoggedIn;
            _gameDataLoader.GameDataLoaded += OnGameDataLoaded;
            _gameController.LoadLobbyFirstTime();
            _gameDataLoader.LoadGameData();
        }

        private void OnGameDataLoaded(object sender, EventArgs e)
        {
            _gameDataLoader.GameDataLoaded -= OnGameDataLoaded;
            _gameController.ActivateLobby();
            if (_gameController.LastSelectedArenaId != null)
            {
                _syncProvider.GetState();
            }
        }
    }
}
