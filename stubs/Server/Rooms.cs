// Stand-in for the game's server (not available here): waiting rooms: public search with stand-in opponents, private rooms, revenge, leaving, restore, chat.
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GameServer
{
    public class Room
    {
        public string Id;
        public ArenaResourceDto Arena;
        public string Lang;
        public string Code;
        public Game Revenge;
        public List<string> Expected;
        public List<Player> Members = new List<Player>();
        public int Min;
        public int Max;
        public int WaitSec;
        public bool Started;
        public bool Waiting;

        public int BetSoft => Arena.IsPlayoffGameMode ? 0 : Arena.Info.PriceSC;
        public int BetHard => Arena.IsPlayoffGameMode ? Arena.Info.PriceHC : 0;

        public GameDescription Description()
        {
            return new GameDescription
            {
                Id = Id,
                ArenaId = Arena.Info.Id,
                RoomCode = Code,
                MinPlayersCount = Min,
                MaxPlayersCount = Max,
                WaitOtherTimeoutSec = WaitSec,
                RoundsCount = Arena.Rounds,
                BetSoft = BetSoft,
                BetHard = BetHard,
                PrizeTotalSoft = BetSoft * Members.Count,
                PrizeTotalHard = BetHard * Max,
                Resource = new ResourceInfo { Id = Arena.Info.Id, IsLocked = false, UnlockLevel = Arena.Info.Level }
            };
        }
    }

    public static class Lobby
    {
        public static readonly List<Room> Rooms = new List<Room>();
        private static int _lastId;

        public static string NewId(string prefix)
        {
            return prefix + ++_lastId;
        }

        // Runs an action under the lock after a delay.
        public static void Later(double seconds, Action action)
        {
            _ = Task.Run(async () =>
            {
                await Task.Delay(TimeSpan.FromSeconds(seconds));
                lock (Store.Lock)
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        Program.Log($"timer failed: {e}");
                    }
                }
            });
        }

        private static ArenaResourceDto Arena(string id)
        {
            return Data.Seed.Arenas.FirstOrDefault(a => a.Info.Id == id);
        }

        public static void Search(Player p, string arenaId, string gameId)
        {
            var arena = Arena(arenaId);
            if (arena == null)
            {
                Program.Log($"no arena {arenaId}");
                return;
            }
            if (gameId != null && Games.ById.TryGetValue(gameId, out var finished) && finished.Result != null)
            {
                Revenge(p, finished);
                return;
            }
            LeaveAll(p);
            var room = Rooms.FirstOrDefault(r => r.Arena == arena && r.Code == null && r.Revenge == null && !r.Started && r.Members.Count < r.Max);
            if (room == null)
            {
                room = new Room
                {
                    Id = NewId(arena.IsPlayoffGameMode ? "t" : "g"),
                    Arena = arena,
                    Lang = p.Locale,
                    Min = arena.IsPlayoffGameMode ? 8 : arena.MinPlayers,
                    Max = arena.IsPlayoffGameMode ? 8 : arena.MaxPlayers,
                    WaitSec = arena.IsPlayoffGameMode ? 0 : Data.Seed.Timing.WaitOtherTimeoutSec
                };
                Rooms.Add(room);
                Later(Data.Seed.Timing.BotFillDelaySec, () => Fill(room));
            }
            Join(room, p);
        }

        private static void Join(Room room, Player p)
        {
            room.Members.Add(p);
            p.Room = room;
            GameSocket.Send(p, "StartSearchPlayers", room.Description());
            foreach (var m in room.Members)
            {
                GameSocket.Send(p, "GamePlayerConnected", Store.Info(m, room.BetSoft));
            }
            foreach (var m in room.Members.Where(m => m != p))
            {
                GameSocket.Send(m, "GamePlayerConnected", Store.Info(p, room.BetSoft));
            }
            Check(room);
        }

        // Starts a room when it is full; a revenge room also after its wait once enough players are in.
        private static void Check(Room room)
        {
            if (room.Started || room.Members.Count < room.Min)
            {
                return;
            }
            if (room.Members.Count >= room.Max)
            {
                Start(room);
            }
            else if (room.Revenge != null && !room.Waiting)
            {
                room.Waiting = true;
                Later(room.WaitSec, () =>
                {
                    if (!room.Started && room.Members.Count >= room.Min)
                    {
                        Start(room);
                    }
                });
            }
        }

        private static void Fill(Room room)
        {
            if (room.Started || !Rooms.Contains(room))
            {
                return;
            }
            var bots = Store.Players.Values.Where(b => b.IsBot && !room.Members.Contains(b)).OrderBy(_ => Random.Shared.Next()).ToList();
            while (room.Members.Count < room.Max && bots.Count > 0)
            {
                var bot = bots[0];
                bots.RemoveAt(0);
                room.Members.Add(bot);
                foreach (var m in room.Members)
                {
                    GameSocket.Send(m, "GamePlayerConnected", Store.Info(bot, room.BetSoft));
                }
            }
            Check(room);
        }

        private static void Start(Room room)
        {
            room.Started = true;
            Rooms.Remove(room);
            var description = room.Description();
            foreach (var m in room.Members)
            {
                m.Room = null;
                GameSocket.Send(m, "StopSearchPlayers", description);
                if (!m.IsBot)
                {
                    m.Soft -= Math.Min(m.Soft, room.BetSoft);
                    m.Hard -= Math.Min(m.Hard, room.BetHard);
                }
            }
            if (room.Revenge != null)
            {
                room.Revenge.RevengeRoom = null;
            }
            if (room.Arena.IsPlayoffGameMode)
            {
                Tournaments.Start(room);
            }
            else
            {
                Games.Start(new Game(room.Id, room.Arena, room.Lang, room.Members, room.BetSoft) { Room = room });
            }
        }

        // Revenge: SearchPlayersRequest with the id of a finished game gathers its players in a new room.
        private static void Revenge(Player p, Game old)
        {
            var room = old.RevengeRoom;
            if (room == null)
            {
                room = new Room
                {
                    Id = NewId("g"),
                    Arena = old.Arena,
                    Lang = old.Lang,
                    Revenge = old,
                    Expected = old.Players.Where(m => !old.Left.Contains(m.Id)).Select(m => m.Id).ToList(),
                    Min = 2,
                    WaitSec = Data.Seed.Timing.WaitOtherTimeoutSec
                };
                room.Max = room.Expected.Count;
                old.RevengeRoom = room;
                Rooms.Add(room);
                foreach (var bot in old.Players.Where(m => m.IsBot))
                {
                    Later(1.5 + Random.Shared.NextDouble() * 1.5, () => JoinRevenge(room, bot));
                }
            }
            JoinRevenge(room, p);
        }

        private static void JoinRevenge(Room room, Player p)
        {
            if (room.Started || !Rooms.Contains(room) || room.Members.Contains(p) || !room.Expected.Contains(p.Id))
            {
                return;
            }
            foreach (var m in OnResults(room.Revenge).Where(m => m != p))
            {
                GameSocket.Send(m, "AckRevenge", Store.Info(p, room.BetSoft));
            }
            Join(room, p);
        }

        // Real players of a finished game still on its results screen.
        private static IEnumerable<Player> OnResults(Game g)
        {
            return g.Players.Where(m => !m.IsBot && m.Game == g && !g.Left.Contains(m.Id) && (g.RevengeRoom == null || !g.RevengeRoom.Members.Contains(m)));
        }

        public static void Leave(Player p, string gameId)
        {
            var room = p.Room;
            if (room != null && (gameId == null || gameId == room.Id))
            {
                GameSocket.Send(p, "AckLeaveRoom", new LeaveRoomAck { Allowed = true });
                RemoveFromRoom(p, false);
                return;
            }
            var t = p.Tournament;
            if (t != null && (gameId == null || gameId == t.Id))
            {
                GameSocket.Send(p, "AckLeaveRoom", new LeaveRoomAck { Allowed = true });
                t.Left.Add(p.Id);
                p.Tournament = null;
                return;
            }
            var g = gameId != null && Games.ById.TryGetValue(gameId, out var byId) ? byId : p.Game;
            if (g != null && g.Result == null && g.Players.Contains(p) && g.Tournament == null)
            {
                // The room has filled: the game goes on.
                GameSocket.Send(p, "AckLeaveRoom", new LeaveRoomAck { Allowed = false });
                return;
            }
            GameSocket.Send(p, "AckLeaveRoom", new LeaveRoomAck { Allowed = true });
            if (g != null && g.Result != null && g.Players.Contains(p))
            {
                LeaveFinished(p, g);
            }
        }

        private static void LeaveFinished(Player p, Game g)
        {
            foreach (var m in OnResults(g).Where(m => m != p))
            {
                GameSocket.Send(m, "CancelRevenge", Store.Info(p, g.BetSoft));
            }
            g.Left.Add(p.Id);
            if (p.Game == g)
            {
                p.Game = null;
            }
            var room = g.RevengeRoom;
            if (room != null && !room.Started)
            {
                room.Expected.Remove(p.Id);
                room.Max = room.Expected.Count;
                if (room.Members.Remove(p))
                {
                    p.Room = null;
                }
                foreach (var m in room.Members)
                {
                    GameSocket.Send(m, "PlayerLeftRoom", new LeftPlayerInfo { PlayerId = p.Id, Disconnected = false });
                }
                Check(room);
            }
        }

        private static void RemoveFromRoom(Player p, bool disconnected)
        {
            var room = p.Room;
            p.Room = null;
            room.Members.Remove(p);
            room.Expected?.Remove(p.Id);
            foreach (var m in room.Members)
            {
                GameSocket.Send(m, "PlayerLeftRoom", new LeftPlayerInfo { PlayerId = p.Id, Disconnected = disconnected });
            }
            if (!room.Members.Any(m => !m.IsBot))
            {
                Rooms.Remove(room);
                if (room.Revenge != null && room.Revenge.RevengeRoom == room)
                {
                    room.Revenge.RevengeRoom = null;
                }
            }
            else if (room.Revenge != null)
            {
                room.Max = room.Expected.Count;
                Check(room);
            }
        }

        // A new search or room drops whatever the player was in before.
        private static void LeaveAll(Player p)
        {
            if (p.Room != null)
            {
                RemoveFromRoom(p, false);
            }
            if (p.Game != null)
            {
                if (p.Game.Result != null)
                {
                    LeaveFinished(p, p.Game);
                }
                else
                {
                    p.Game.Left.Add(p.Id);
                }
                p.Game = null;
            }
            if (p.Tournament != null)
            {
                p.Tournament.Left.Add(p.Id);
                p.Tournament = null;
            }
        }

        // A player whose socket closed while waiting in a room is dropped from it unless back within 3 s.
        public static void Disconnected(Player p)
        {
            Later(3, () =>
            {
                if (p.Connection == null && p.Room != null && !p.Room.Started)
                {
                    RemoveFromRoom(p, true);
                }
            });
        }

        public static void CreatePrivate(Player p)
        {
            var arena = Data.Seed.Arenas.First(a => a.PrivateArena);
            LeaveAll(p);
            string code;
            do
            {
                var digits = Data.Seed.RoomCodeDigits;
                code = new string(digits.OrderBy(_ => Random.Shared.Next()).Take(Data.Seed.RoomCodeLength).ToArray());
            }
            while (Rooms.Any(r => r.Code == code));
            var room = new Room
            {
                Id = NewId("g"),
                Arena = arena,
                Lang = p.Locale,
                Code = code,
                Min = arena.MinPlayers,
                Max = arena.MaxPlayers,
                WaitSec = 0
            };
            Rooms.Add(room);
            Join(room, p);
        }

        public static void JoinPrivate(Player p, string code)
        {
            var room = Rooms.FirstOrDefault(r => r.Code != null && r.Code == code && !r.Started);
            if (room == null || room.Members.Count >= room.Max)
            {
                GameSocket.Send(p, "JoinRoomError", new RoomErrorInfo { Description = room == null ? "room not found" : "room is full" });
                return;
            }
            if (room.Members.Contains(p))
            {
                return;
            }
            LeaveAll(p);
            Join(room, p);
        }

        public static void StartPrivate(Player p, string code)
        {
            var room = Rooms.FirstOrDefault(r => r.Code != null && r.Code == code && !r.Started);
            if (room == null || !room.Members.Contains(p) || room.Members.Count < room.Min)
            {
                GameSocket.Send(p, "StartRoomError", new RoomErrorInfo { Description = room == null ? "room not found" : "not enough players" });
                return;
            }
            Start(room);
        }

        public static void Chat(Player p, string gameId, string message)
        {
            IEnumerable<Player> to = p.Game != null && (gameId == null || gameId == p.Game.Id)
                ? p.Game.Players.Where(m => m.Game == p.Game && !p.Game.Left.Contains(m.Id))
                : p.Room?.Members ?? new List<Player> { p };
            foreach (var m in to)
            {
                GameSocket.Send(m, "ChatMessage", new ChatMessage { from = p.Id, message = message });
            }
            Store.Count(p, "send_message", 1);
        }

        // RequestGameState: the running game, the waiting room, the playoff bracket, or nothing ({}).
        public static void Restore(Player p)
        {
            var t = p.Tournament;
            var g = p.Game;
            if (g != null && g.Over)
            {
                p.Game = g = null;
            }
            if (t != null)
            {
                // A stage whose first round has not come yet is no game to restore: the bracket is.
                var playing = g != null && g.Tournament == t && g.Result == null && g.Rounds.Count > 0;
                GameSocket.Send(p, "PlayoffStateSync", Tournaments.Sync(t, true, playing));
                if (playing)
                {
                    GameSocket.Send(p, "RequestGameState", g.Sync(g.Now));
                }
            }
            else if (g != null && g.Rounds.Count > 0)
            {
                GameSocket.Send(p, "RequestGameState", g.Sync(g.Now));
            }
            else if (g != null || p.Room != null)
            {
                var room = p.Room ?? g.Room;
                GameSocket.Send(p, "StartSearchPlayers", room.Description());
                GameSocket.Send(p, "StartSearchPlayers", room.Description());
                foreach (var m in room.Members)
                {
                    GameSocket.Send(p, "GamePlayerConnected", Store.Info(m, room.BetSoft));
                }
                if (room.Started)
                {
                    GameSocket.Send(p, "StopSearchPlayers", room.Description());
                }
            }
            else
            {
                GameSocket.Send(p, "RequestGameState", new object());
            }
        }
    }
}
