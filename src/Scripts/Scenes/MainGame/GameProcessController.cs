/*
 * Tracks whether the client is inside a game process and rebroadcasts phase changes as events for
 * the rest of the scene. Starting, restoring or repeating a game through the game controller
 * records the game id and starts the process. Choosing an arena or ending a game cycle forgets
 * that id. A restored sync state also starts the process when it falls inside a round phase. The
 * public phase methods only raise their events; start and finish also update IsInGameProcess
 * first.
 */
using System;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.Domain;

namespace Assets.Scripts.Scenes.MainGame
{
    public class GameProcessController : IGameProcessController, IDisposable
    {
        public event EventHandler StartingGameProcess;
        public event EventHandler<GameProcessFinishedArgs> GameProcessFinished;
        public event EventHandler<PowerUpArgs> PowerUpShopActivated;
        public event EventHandler StartingPreRoundCountdown;
        public event EventHandler StartingGameRound;
        public event EventHandler GameRoundFinished;
        
        /// <summary>
        /// True between StartGameProcess and FinishGameProcess. It is set before the event fires,
        /// so handlers already read the new value.
        /// </summary>
        public bool IsInGameProcess { get; private set; }

        /// <summary>
        /// Id of the game started through the game controller. It becomes null after an arena is
        /// picked or a game cycle ends, and a restore from the sync provider leaves it unchanged.
        /// </summary>
        public string LastGameId { get; set; }
        
        private IGameController _gameController;
        private readonly ISearchScreenDataProvider _searchScreenDataProvider;
        private readonly IGameStateSyncProvider _gameStateSyncProvider;

        public GameProcessController(IGameController gameController, IGameStateSyncProvider gameStateSyncProvider)
        {
            _gameController = gameController;
            _gameStateSyncProvider = gameStateSyncProvider;
            
            _gameController.ArenaSelectedToPlay += OnArenaSelected;
            _gameController.StartingGame += OnGameStarting;
            // Starting, restoring and repeating a game share one handler, so all three reach
            // StartGameProcess the same way.
            _gameController.RestoringGame += OnGameStarting;
            _gameController.RepeatGameSelected +=  OnGameStarting;
            _gameController.GameCycleFinished += OnGameCycleFinished;
            _gameStateSyncProvider.GameProcessRestoring += OnGameProcessRestoring;
        }

        public void Dispose()
        {
            if (_gameController != null)
            {
                _gameController.ArenaSelectedToPlay -= OnArenaSelected;
                _gameController.StartingGame -= OnGameStarting;
                _gameController.RestoringGame -= OnGameStarting;
                _gameController.RepeatGameSelected -= OnGameStarting;
                _gameController.GameCycleFinished -= OnGameCycleFinished;
            }

            if (_gameStateSyncProvider != null)
            {
                _gameStateSyncProvider.GameProcessRestoring -= OnGameProcessRestoring;
            }
        }

        private void OnGameProcessRestoring(object sender, GameStateReceivedArgs e)
        {
            var gameState = e.GameState.CurrentState;
            // Only the in-round phases start the process; Init and GameResult leave
            // IsInGameProcess as it was.
            if (gameState == ClientGameState.Round 
                || gameState == ClientGameState.PreRound
                || gameState == ClientGameState.RoundFinalization
                || gameState == ClientGameState.PostRound)
            {
                StartGameProcess();
            }
        }

        public void ActivatePowerUpShop(PowerUpPack powerUpPack)
        {
            // Wraps the pack in PowerUpArgs and raises PowerUpShopActivated without changing any
            // state.
            OnActivatePowerUpShop(new PowerUpArgs(powerUpPack));
        }

        public void StartGameProcess()
        {
            IsInGameProcess = true;
            OnStartingGameProcess();
        }

        public void FinishGameProcess(GameProcessFinishedType finishedType)
        {
            IsInGameProcess = false;
            OnGameProcessFinished(new GameProcessFinishedArgs(finishedType));
        }
        
        public void StartGameRound()
        {
            OnStartingGameRound();
        }
        
        public void StartPreRoundCountdown()
        {
            OnStartingPreRoundCountdown();
        }
        
        public void FinishGameRound()
        {
            OnGameRoundFinished();
        }

        private void OnGameStarting(object sender, StartingGameArgs e)
        {
            LastGameId = e.GameId;
            StartGameProcess();
        }

        private void OnArenaSelected(object sender, ArenaSelectedArgs e)
        {
            LastGameId = null;
        }
        
        private void OnGameCycleFinished(object sender, EventArgs eventArgs)
        {
            LastGameId = null;
        }

        protected virtual void OnStartingGameProcess()
        {
            StartingGameProcess?.Invoke(this, EventArgs.Empty);
        }
        
        protected virtual void OnGameProcessFinished(GameProcessFinishedArgs e)
        {
            GameProcessFinished?.Invoke(this, e);
        }
        
        private void OnActivatePowerUpShop(PowerUpArgs e)
        {
            PowerUpShopActivated?.Invoke(this, e);
        }
        
        protected virtual void OnStartingPreRoundCountdown()
        {
            StartingPreRoundCountdown?.Invoke(this, EventArgs.Empty);
        }
        
        protected virtual void OnStartingGameRound()
        {
            StartingGameRound?.Invoke(this, EventArgs.Empty);
        }
        
        protected virtual void OnGameRoundFinished()
        {
            GameRoundFinished?.Invoke(this, EventArgs.Empty);
        }
    }
}
