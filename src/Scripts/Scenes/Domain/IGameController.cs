using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Network.DataProviders;
using System;

namespace Assets.Scripts.Scenes.Domain
{
    /// <summary>
    /// Drives the scene flow; each method starts a scenario and raises the matching event.
    /// </summary>
    public interface IGameController
    {
        /// <summary>
        /// Arena used when connection to online game was established last time.
        /// </summary>
        ArenaResourceDto LastSelectedArena { get; }

        /// <summary>
        /// Arena Id used when connection to online game was established last time.
        /// </summary>
        string LastSelectedArenaId { get; }

        /// <summary>
        /// Need to know if current game is replayed or not.
        /// </summary>
        bool IsReplay { get; }

        /// <summary>
        /// Notify game controller about successful loading and initialization of the root scene.
        /// </summary>
        void NotifyApplicationStarted();

        /// <summary>
        /// Starts the scenario which is needed to load lobby the first time.
        /// Includes loading all essential resources (like shop items, arena list).
        /// </summary>
        void LoadLobbyFirstTime();

        /// <summary>
        /// Starts the scenario which activates lobby.
        /// </summary>
        void ActivateLobby();

        /// <summary>
        /// Starts scenario, when player selected arena to play.
        /// </summary>
        /// <param name="arenaId">Resource Id of selected arena.</param>
        /// <param name="roomCode">Private room code</param>
        void SelectArenaToPlay(string arenaId, string roomCode = null);

        /// <summary>
        /// Starts scenario of showing arena rules to player.
        /// </summary>
        /// <param name="arenaId">Resource Id of arena to show rules for.</param>
        void ActivateArenaHelp(string arenaId);

        /// <summary>
        /// Starts scenario of searching other players to play.
        /// </summary>
        void ActivateSearchGame();

        /// <summary>
        /// Starts Playoff scenario.
        /// </summary>
        /// <param name="arenaId">Arena Id</param>
        void ActivatePlayoff(string arenaId);

        /// <summary>
        /// Starts scenario when player stopped searching game process.
        /// </summary>
        void CancelSearchGame();

        /// <summary>
        /// Starts main game scenario.
        /// </summary>
        /// <param name="arenaId">Resource Id of arena.</param>
        /// <param name="gameId">Resource Id of game.</param>
        void StartGame(string arenaId, string gameId);

        /// <summary>
        /// Starts game restore scenario.
        /// </summary>
        /// <param name="arenaId">Resource Id of arena.</param>
        /// <param name="gameId">Resource Id of the game.</param>
        void RestoreGame(string arenaId, string gameId);

        /// <summary>
        /// Starts repeat game scenario.
        /// </summary>
        /// <param name="arenaId">Resource Id of arena.</param>
        /// <param name="gameId">Resource Id of game.</param>
        /// <param name="players">Game participants to restart game for.</param>
        void RepeatGame(string arenaId, string gameId, GamePlayerInfo[] players);

        /// <summary>
        /// Finishing of the main game phase.
        /// After this point it is no return to main game
        /// without starting search phase to play.
        /// </summary>
        void FinishGameCycle();

        /// <summary>
        /// Finishing of the playoff phase.
        /// </summary>
        void FinishPlayoffCycle();

        /// <summary>
        /// The events below fire in the same order as the scenarios that raise them.
        /// </summary>
        event EventHandler ApplicationStarted;

        event EventHandler LoadingLobbyFirstTime;

        event EventHandler LobbyActivated;

        event EventHandler<ArenaSelectedArgs> ArenaSelectedToPlay;

        event EventHandler<ArenaSelectedArgs> ArenaHelpActivated;

        event EventHandler SearchGameActivated;

        /// <summary>
        /// Passes the arena id.
        /// </summary>
        event Action<string> PlayoffActivated;

        event EventHandler SearchGameCanceled;

        event EventHandler<StartingGameArgs> StartingGame;

        event EventHandler<StartingGameArgs> RestoringGame;

        event EventHandler<RepeatGameArgs> RepeatGameSelected;

        event EventHandler GameCycleFinished;

        event EventHandler PlayoffCycleFinished;
    }
}
