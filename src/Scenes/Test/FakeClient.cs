/*
 * Simulates an extra player. Each instance logs in with its own id and connects its own network
 * client. Once its session starts, it shows an on-screen button that starts the arena the real
 * player chose. Injection subscribes the instance to game controller events, which decide when the
 * button is visible, and numbers it from a static counter so the bots stack vertically. Start
 * builds the client stack and connects, the session-started status marks the bot ready, OnGUI
 * draws the button, and pressing the button calls StartArena.
 */
using System;
using Assets.Scenes.Test.Mocks;
using Assets.Scripts.Configuration;
using Assets.Scripts.Errors;
using Assets.Scripts.Network;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Domain;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Assets.Scenes.Test
{
    public class FakeClient : MonoBehaviour
    {
        [SerializeField, CanBeNull]
        private string _id;
        [SerializeField, CanBeNull]
        private string _arenaId;
        private IGWMClient _gwmClient;
        private ISearchScreenDataProvider _searchScreenDataProvider;
        private bool _isReady;
        private SyncEventDispatcher _eventDispatcher;
        /// <summary>
        /// Shared by all instances. It starts at -1 so the first injected bot gets number 0, and
        /// OnDestroy decrements it.
        /// </summary>
        private static int _count = -1;
        private int _currentNumber;
        private IGameController _gameController;
        /// <summary>
        /// True only from the point an arena is selected or a repeat game is chosen until the lobby
        /// opens or a game starts or restores.
        /// </summary>
        private bool _showBots;

        public string ArenaId
        {
            set
            {
                _arenaId = value;
            }
        }

        public string Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        [Inject]
        private void Init(IGameController gameController)
        {
            Debug.LogFormat("==== FAKE CLIENT CREATED ({0})", _id);
            _gameController = gameController;
            _gameController.LobbyActivated += OnLobbyActivated;
            _gameController.ArenaSelectedToPlay += OnArenaSelected;
            _gameController.StartingGame += OnGameStarting;
            _gameController.RestoringGame += OnGameStarting;
            _gameController.RepeatGameSelected += OnRepeatGameSelected;
            // Example: the second bot injected takes number 1 and draws its button at y = 150.
            _count++;
            _currentNumber = _count;
        }

        private void OnLobbyActivated(object sender, EventArgs e)
        {
            _showBots = false;
        }

        private void OnArenaSelected(object sender, ArenaSelectedArgs e)
        {
            _showBots = true;
        }

        private void OnGameStarting(object sender, StartingGameArgs e)
        {
            _showBots = false;
        }

        private void OnRepeatGameSelected(object sender, StartingGameArgs e)
        {
            _showBots = true;
        }

        private void OnConnectionStatusChanged(object sender, ConnectionStatusArgs args)
        {
            // Only SessionStarted changes readiness, and no status clears it again.
            if (args.StatusCode == ConnectionStatusCode.SessionStarted)
            {
                _isReady = true;
                Debug.LogFormat("Fake client #{0} with id = {1} is ready", _currentNumber, _id);
            }
        }

        /// <summary>
        /// Runs after injection, so _id must already be assigned. The same dispatcher serves as two
        /// of the client's dependencies and also carries the connection status events.
        /// </summary>
        void Start()
        {
            _eventDispatcher = new SyncEventDispatcher();
            _eventDispatcher.ConnectionStatusChanged += OnConnectionStatusChanged;
            _gwmClient = new GWMClient(new FakeSpecializedAuth(_id), _eventDispatcher, new LocalizationServiceMock(), _eventDispatcher, new BuildConfigStage());
            _searchScreenDataProvider = new SearchScreenDataProvider(new ConnectionManager(_gwmClient, _eventDispatcher, new ErrorService(), _gameController, new PauseStateProviderTest(), new GameStateReceiver()), _gwmClient, _eventDispatcher);
            _gwmClient.Connect();
            Debug.LogFormat(" =================================== BOT CONNECTION : {0}", Id);
        }

        void OnDestroy()
        {
            _count--;
            if (_eventDispatcher != null)
            {
                _eventDispatcher.ConnectionStatusChanged -= OnConnectionStatusChanged;
            }
        }

        void OnGUI()
        {
            if (_showBots)
            {
                // Each bot gets a 500×150 band at y = number × 150. The button appears only once
                // the bot is ready.
                GUILayout.BeginArea(new Rect(0, _currentNumber * 150, 500, 150));
                if (_isReady && GUI.Button(new Rect(0, 0, 450, 100), string.Format("Start Arena {0} from {1}", _arenaId, _id)))
                {
                    StartArena();
                }
                GUILayout.EndArea();
            }
        }

        public void StartArena()
        {
            // Sends whatever arena id was last set through ArenaId or in the inspector.
            _searchScreenDataProvider.StartGame(null, _arenaId);
        }
    }
}
