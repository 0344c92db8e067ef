// Stand-in for the game's server (not available here): playoffs of 8 seats in three stages of 2-player games, with PlayoffStateSync.
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto;
using Assets.Scripts.Domain.Dto.Resources;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class Tournament
    {
        public string Id;
        public ArenaResourceDto Arena;
        public string Lang;
        public List<Player> Players;
        public Player[] Winners = new Player[7];
        public List<string> Losers = new List<string>();
        public HashSet<string> Left = new HashSet<string>();
        public PlayoffResult Result;
        public int PrizeHard;
    }

    public static class Tournaments
    {
        // Pairs 0-3 are the quarter-finals, 4-5 the semi-finals (fed by 0,1 and 2,3), 6 the final (fed by 4,5).
        public static void Start(Room room)
        {
            var t = new Tournament
            {
                Id = room.Id,
                Arena = room.Arena,
                Lang = room.Lang,
                Players = room.Members.ToList(),
                PrizeHard = room.BetHard * room.Members.Count
            };
            foreach (var p in t.Players.Where(p => !p.IsBot))
            {
                p.Tournament = t;
            }
            Broadcast(t, Sync(t, false, true));
            Lobby.Later(Data.Seed.Timing.PlayoffStageDelaySec, () =>
            {
                for (var i = 0; i < 4; i++)
                {
                    StartStage(t, i);
                }
            });
        }

        private static Player[] Pair(Tournament t, int i)
        {
            return i < 4
                ? new[] { t.Players[2 * i], t.Players[2 * i + 1] }
                : new[] { t.Winners[2 * (i - 4)], t.Winners[2 * (i - 4) + 1] };
        }

        private static void StartStage(Tournament t, int i)
        {
            var game = new Game($"{t.Id}-{i + 1}", t.Arena, t.Lang, Pair(t, i).ToList(), 0)
            {
                Tournament = t,
                PlayoffRound = i < 4 ? 1 : i < 6 ? 2 : 3
            };
            foreach (var p in game.Players.Where(p => t.Left.Contains(p.Id)))
            {
                game.Left.Add(p.Id);
            }
            Games.Start(game);
        }

        public static void GameFinished(Tournament t, Game g, Player winner)
        {
            var i = int.Parse(g.Id.Substring(t.Id.Length + 1)) - 1;
            t.Winners[i] = winner;
            t.Losers.AddRange(g.Players.Where(p => p != winner).Select(p => p.Id));
            if (i == 6)
            {
                t.Result = new PlayoffResult { Winner = Store.Info(winner, 0), Soft = 0, Hard = t.PrizeHard };
                if (!winner.IsBot)
                {
                    winner.Hard += t.PrizeHard;
                }
            }
            Broadcast(t, Sync(t, false, t.Result == null));
            var next = i < 4 ? 4 + i / 2 : i < 6 ? 6 : -1;
            if (next >= 0 && Pair(t, next).All(p => p != null))
            {
                Lobby.Later(Data.Seed.Timing.PlayoffStageDelaySec, () => StartStage(t, next));
            }
        }

        private static void Broadcast(Tournament t, PlayoffStateSyncDto sync)
        {
            foreach (var p in t.Players.Where(p => !p.IsBot && p.Tournament == t && !t.Left.Contains(p.Id)))
            {
                GameSocket.Send(p, "PlayoffStateSync", sync);
            }
        }

        public static PlayoffStateSyncDto Sync(Tournament t, bool reconnect, bool active)
        {
            return new PlayoffStateSyncDto
            {
                GameId = t.Id,
                ArenaId = t.Arena.Info.Id,
                Pairs = Enumerable.Range(0, 7).Select(i => new PlayoffPairInfo
                {
                    Users = Pair(t, i).Where(p => p != null).Select(Store.RoundInfo).ToArray(),
                    Winner = t.Winners[i] == null ? null : Store.RoundInfo(t.Winners[i])
                }).ToArray(),
                Losers = t.Losers.ToArray(),
                PlayoffResult = t.Result,
                IsReconnect = reconnect,
                IsActiveGame = active
            };
        }
    }
}
