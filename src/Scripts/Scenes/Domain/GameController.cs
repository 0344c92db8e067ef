/*
 * Acts as the hub for scenario steps. Callers invoke its methods, which raise the matching event;
 * the arena-choosing ones first update IsReplay and the selected arena. Selecting an arena keeps
 * its id in memory and in PlayerPrefs and caches the resource. The constructor reads the id back,
 * and LastSelectedArena resolves the resource on demand. After injection it listens to the sync
 * provider's restore events and turns them into RestoreGame, ActivateSearchGame or
 * ActivatePlayoff. Restored states therefore raise the same events as player actions.
 */
using System;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.MainGame;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.Domain
{
    /// <summary>
    /// The scenario driver: each method raises its event, after setting the arena and replay state the handlers
    /// read. The last selected arena id is kept in PlayerPrefs, so after the app's reload a restored search, game
    /// or playoff finds its arena again; restore replies from the server set it too.
    /// </summary>
    public class GameController : IGameController
    {
        /// <summary>
        /// Changing this key makes the app lose an arena id saved under the old key.
        /// </summary>
        private const string LastSelectedArenaIdKey = "LastSelectedArenaId";

        private readonly IResourceService _resourceService;
        private IGameStateSyncProvider _syncProvider;
        /// <summary>
        /// Null until first looked up, or while FindArena finds no arena for the id.
        /// </summary>
        private ArenaResourceDto _lastSelectedArena;

        public event EventHandler ApplicationStarted;
        public event EventHandler LoadingLobbyFirstTime;
        public event EventHandler LobbyActivated;
        public event EventHandler<ArenaSelectedArgs> ArenaSelectedToPlay;
        public event EventHandler<ArenaSelectedArgs> ArenaHelpActivated;
        public event EventHandler SearchGameActivated;
        public event Action<string> PlayoffActivated;
        public event EventHandler SearchGameCanceled;
        public event EventHandler<StartingGameArgs> StartingGame;
        public event EventHandler<StartingGameArgs> RestoringGame;
        public event EventHandler<RepeatGameArgs> RepeatGameSelected;
        public event EventHandler GameCycleFinished;
        public event EventHandler PlayoffCycleFinished;

        public GameController(IResourceService resourceService)
        {
            _resourceService = resourceService;
            // Only the id is read back here; the arena resource is resolved on the first read of
            // LastSelectedArena.
            if (PlayerPrefs.HasKey(LastSelectedArenaIdKey))
            {
                LastSelectedArenaId = PlayerPrefs.GetString(LastSelectedArenaIdKey);
            }
        }

        /// <summary>
        /// The sync provider is injected after construction because it needs this controller itself. Subscribing
        /// here, while the container builds, puts these handlers before the other restore handlers, which read
        /// LastSelectedArena.
        /// </summary>
        [Inject]
        private void Init(IGameStateSyncProvider syncProvider)
        {
            _syncProvider = syncProvider;
            _syncProvider.GameProcessRestoring += OnGameProcessRestoring;
            _syncProvider.PlayerSearchRestoring += OnPlayerSearchRestoring;
            _syncProvider.PlayoffRestoring += OnPlayoffRestoring;
        }

        /// <summary>
        /// Looked up once the resources are in, when only the id is known yet.
        /// </summary>
        public ArenaResourceDto LastSelectedArena
        {
            get
            {
                // A null result is not remembered, so each read retries the lookup until the arena
                // resource can be found.
                if (_lastSelectedArena == null && LastSelectedArenaId != null)
                {
                    _lastSelectedArena = FindArena(LastSelectedArenaId);
                }
                return _lastSelectedArena;
            }
        }

        public string LastSelectedArenaId { get; private set; }

        /// <summary>
        /// Set true only by RepeatGame. SelectArenaToPlay, ActivatePlayoff and RestoreGame reset
        /// it, while StartGame leaves it as it is.
        /// </summary>
        public bool IsReplay { get; private set; }

        public void NotifyApplicationStarted()
        {
            ApplicationStarted?.Invoke(this, EventArgs.Empty);
        }

        public void LoadLobbyFirstTime()
        {
            LoadingLobbyFirstTime?.Invoke(this, EventArgs.Empty);
        }

        public void ActivateLobby()
        {
            LobbyActivated?.Invoke(this, EventArgs.Empty);
        }

        public void SelectArenaToPlay(string arenaId, string roomCode = null)
        {
            IsReplay = false;
            SelectArena(arenaId);
            // The args carry LastSelectedArena, which is null when the resource service has no
            // arena under this id.
            ArenaSelectedToPlay?.Invoke(this, new ArenaSelectedArgs(LastSelectedArena, roomCode));
        }

        public void ActivateArenaHelp(string arenaId)
        {
            // Looks the arena up without selecting it, so LastSelectedArenaId and the saved id
            // stay unchanged.
            ArenaHelpActivated?.Invoke(this, new ArenaSelectedArgs(FindArena(arenaId), null));
        }

        public void ActivateSearchGame()
        {
            SearchGameActivated?.Invoke(this, EventArgs.Empty);
        }

        public void ActivatePlayoff(string arenaId)
        {
            IsReplay = false;
            SelectArena(arenaId);
            // This event passes the arena id itself, not ArenaSelectedArgs.
            PlayoffActivated?.Invoke(arenaId);
        }

        public void CancelSearchGame()
        {
            SearchGameCanceled?.Invoke(this, EventArgs.Empty);
        }

        public void StartGame(string arenaId, string gameId)
        {
            // Neither selects an arena nor touches IsReplay; handlers see the selection and replay
            // state set by earlier calls.
            StartingGame?.Invoke(this, new StartingGameArgs(arenaId, gameId));
        }

        public void RestoreGame(string arenaId, string gameId)
        {
            IsReplay = false;
            SelectArena(arenaId);
            RestoringGame?.Invoke(this, new StartingGameArgs(arenaId, gameId));
        }

        public void RepeatGame(string arenaId, string gameId, GamePlayerInfo[] players)
        {
            IsReplay = true;
            SelectArena(arenaId);
            RepeatGameSelected?.Invoke(this, new RepeatGameArgs(arenaId, gameId, players));
        }

        public void FinishGameCycle()
        {
            GameCycleFinished?.Invoke(this, EventArgs.Empty);
        }

        public void FinishPlayoffCycle()
        {
            PlayoffCycleFinished?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A running game is restored as a game; a finished one (results) or no game only updates the arena.
        /// </summary>
        private void OnGameProcessRestoring(object sender, GameStateReceivedArgs e)
        {
            // A restored state without an arena id falls back to the saved one.
            var arenaId = string.IsNullOrEmpty(e.State.ArenaId) ? LastSelectedArenaId : e.State.ArenaId;
            var state = e.GameState.CurrentState;
            // Only these four in-round states count as a running game to restore.
            if (state == ClientGameState.PreRound
                || state == ClientGameState.Round
                || state == ClientGameState.RoundFinalization
                || state == ClientGameState.PostRound)
            {
                RestoreGame(arenaId, e.State.GameId);
            }
            else if (state == ClientGameState.GameResult)
            {
                // A result screen only updates the selection. Any other state changes nothing.
                SelectArena(arenaId);
            }
        }

        private void OnPlayerSearchRestoring(object sender, EventArgs e)
        {
            // A search resumes only if some arena was selected before, in this run or saved from
            // an earlier one.
            if (LastSelectedArenaId != null)
            {
                ActivateSearchGame();
            }
        }

        private void OnPlayoffRestoring(object sender, PlayoffStateSyncArgs e)
        {
            // A playoff state without an arena id is ignored.
            if (!string.IsNullOrEmpty(e.PlayoffStateSync.ArenaId))
            {
                ActivatePlayoff(e.PlayoffStateSync.ArenaId);
            }
        }

        private void SelectArena(string arenaId)
        {
            // A null id keeps the current selection. An empty string is not caught here and would
            // be stored.
            if (arenaId == null)
            {
                return;
            }
            LastSelectedArenaId = arenaId;
            _lastSelectedArena = FindArena(arenaId);
            PlayerPrefs.SetString(LastSelectedArenaIdKey, arenaId);
            // Saved at once rather than left to PlayerPrefs' own saving, so the choice survives if
            // the app is killed.
            PlayerPrefs.Save();
        }

        private ArenaResourceDto FindArena(string arenaId)
        {
            // The as cast yields null when the resource returned for this id is not an
            // ArenaResourceDto.
            return _resourceService.GetResourceById(arenaId) as ArenaResourceDto;
        }
    }
}
