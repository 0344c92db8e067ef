/*
 * Simulates matchmaking with a timed coroutine. StartGame launches StartSearch on the
 * AsyncProcessor. StartSearch raises StartSearchPlayers, then one GamePlayerConnected for each
 * player in TestUtils.RoundDescription, then StopSearchPlayers with the summed prize, and finally
 * GameStarting. Waits between the events spread them out over time like a real search. Each of
 * these four events goes through a virtual On... method that copies the delegate before invoking
 * it.
 */
using System;
using System.Collections;
using Assets.Scripts.Domain;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Test.Fakes
{
    public class FakeSearchScreenDataProvider : ISearchScreenDataProvider
    {
        private readonly AsyncProcessor _asyncProcessor;
        /// <summary>
        /// StartSearch changes this object, rewriting PrizeTotalSoft on each run.
        /// </summary>
        private readonly GameDescription _gameDescription = TestUtils.GameDescription;

        public FakeSearchScreenDataProvider(AsyncProcessor asyncProcessor)
        {
            _asyncProcessor = asyncProcessor;
        }

        /// <summary>
        /// gameId and arenaId are not used; each call starts another StartSearch coroutine of its
        /// own.
        /// </summary>
        public void StartGame(string gameId, string arenaId)
        {
            _asyncProcessor.StartCoroutine(StartSearch());
        }

        public void LeaveRoom(string gameId, string arenaId)
        {
            throw new NotImplementedException();
        }

        private IEnumerator StartSearch()
        {
            // Built before the prize is recomputed and reused for the final GameStarting event, so
            // the first and last events carry the same args instance.
            var gameStartingArgs = new GameStartingArgs(_gameDescription);
			yield return new WaitForSeconds(0.3f);
			OnStartSearchPlayers(gameStartingArgs);
			
			yield return new WaitForSeconds(0.2f);

            // The prize is rebuilt from zero by adding BetSoft once per player; with three players
            // and a BetSoft of 100 it ends at 300.
            _gameDescription.PrizeTotalSoft = 0;
            foreach (var roundUserInfo in TestUtils.RoundDescription.Players)
            {
                var playerInfo = new GamePlayerInfo()
                {
                    Nickname = roundUserInfo.Nickname,
                    PlayerId = roundUserInfo.PlayerId,
                    AvatarUrl = roundUserInfo.AvatarUrl,
                    BetSoft = _gameDescription.BetSoft
                };

                _gameDescription.PrizeTotalSoft += _gameDescription.BetSoft;

                OnGamePlayerConnected(new PlayerConnectedArgs(playerInfo));
                // Two seconds pass between player arrivals. With three players the whole sequence
                // takes 0.3 + 0.2 + 3×2 + 3 + 5.3 = 14.8 seconds from StartGame to GameStarting.
                yield return new WaitForSeconds(2f);
            }

            yield return new WaitForSeconds(3f);
            OnStopSearchPlayers(new SearchFinishedArgs(_gameDescription));

			yield return new WaitForSeconds(5.3f);
			// GameStarting is a plain EventHandler, so listeners receive the GameStartingArgs
			// typed as EventArgs and must cast it to read the description.
			OnGameStarting(gameStartingArgs);
		}

		public event EventHandler<GameStartingArgs> StartSearchPlayers;
		public event EventHandler<SearchFinishedArgs> StopSearchPlayers;
		public event EventHandler<PlayerConnectedArgs> GamePlayerConnected;

        public event EventHandler GameStarting;

        public event EventHandler<LeaveRoomAckArgs> LeaveRoomAck;

        public event EventHandler<PlayerLeftRoomArgs> PlayerLeftRoom;

        public event EventHandler<RoomErrorArgs> JoinRoomError;

        public event EventHandler<RoomErrorArgs> StartRoomError;

        public event EventHandler<PlayoffStateSyncArgs> PlayoffStateSync;

        protected virtual void OnGameStarting(GameStartingArgs e)
        {
            var handler = GameStarting;
            handler?.Invoke(this, e);
        }

        protected virtual void OnGamePlayerConnected(PlayerConnectedArgs e)
        {
            var handler = GamePlayerConnected;
            handler?.Invoke(this, e);
        }

        protected virtual void OnStartSearchPlayers(GameStartingArgs e)
        {
            var handler = StartSearchPlayers;
            handler?.Invoke(this, e);
        }

        protected virtual void OnStopSearchPlayers(SearchFinishedArgs e)
        {
            var handler = StopSearchPlayers;
            handler?.Invoke(this, e);
	    }

        public void CreatePrivateGame()
        {
            throw new NotImplementedException();
        }

        public void JoinPrivateGame(string roomCode)
        {
            throw new NotImplementedException();
        }

        public void StartPrivateGame(string roomCode)
        {
            throw new NotImplementedException();
        }
    }
}
