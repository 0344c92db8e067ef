/*
 * Matchmaking screen contract: start or leave a game by game and arena id, and create, join or
 * start a private game by room code. Every call returns nothing, and outcomes are exposed as
 * events.
 */
using System;

namespace Assets.Scripts.Network.DataProviders
{
    public interface ISearchScreenDataProvider : IGameDataProvider
    {
        void StartGame(string gameId, string arenaId);

        void CreatePrivateGame();

        void JoinPrivateGame(string roomCode);

        void StartPrivateGame(string roomCode);

        void LeaveRoom(string gameId, string arenaId);

        event EventHandler<PlayoffStateSyncArgs> PlayoffStateSync;

        event EventHandler<GameStartingArgs> StartSearchPlayers;

        event EventHandler<SearchFinishedArgs> StopSearchPlayers;

        event EventHandler<PlayerConnectedArgs> GamePlayerConnected;

        event EventHandler GameStarting;

        event EventHandler<LeaveRoomAckArgs> LeaveRoomAck;

        event EventHandler<PlayerLeftRoomArgs> PlayerLeftRoom;

        /// <summary>
        /// Join and start failures share RoomErrorArgs, so only the event raised tells them apart.
        /// </summary>
        event EventHandler<RoomErrorArgs> JoinRoomError;

        event EventHandler<RoomErrorArgs> StartRoomError;
    }
}
