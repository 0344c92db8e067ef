// Stand-in for the game's server (not available here): running games: GameStateSync timeline, words, power-ups, stand-in opponents, results.
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto;
using Assets.Scripts.Domain.Dto.Resources;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace GameServer
{
    /// <summary>
    /// Start registers the game, binds its remaining human players to it and runs it on a
    /// background task that takes Store.Lock for each step. The clock starts after StartDelaySec,
    /// each round starts at the previous round's end plus the result screen time, and every 100 ms
    /// during play, bots whose pause has passed play the next of their shuffled words that fit the
    /// round word. Accepted words score letter values times 3, 2 or 1 by the round's third, unless
    /// the arena turns parts off. Round and game ends broadcast a full GameStateSync; Finish splits
    /// the pool among tied first places.
    /// </summary>
    public class Round
    {
        public RoundDescription Description;
        public double Start;
        public int BaseTimeSec;
        public int AddedSec;
        public HashSet<string> BonusOpen = new HashSet<string>();
        public Dictionary<string, List<RoundResultWordInfo>> Words = new Dictionary<string, List<RoundResultWordInfo>>();
        public Dictionary<string, SubmitedWord> Latest = new Dictionary<string, SubmitedWord>();
        public Dictionary<string, Queue<string>> BotWords = new Dictionary<string, Queue<string>>();
        public Dictionary<string, double> BotNext = new Dictionary<string, double>();

        public double PlayStart => Start + Description.PreRoundTime;
        public double End => PlayStart + Description.TimeSec;
    }

    public class Game
    {
        public readonly string Id;
        public readonly ArenaResourceDto Arena;
        public readonly string Lang;
        public readonly List<Player> Players;
        public readonly int BetSoft;
        public readonly HashSet<string> Left = new HashSet<string>();
        public readonly List<Round> Rounds = new List<Round>();
        public readonly List<RoundResultDto> Results = new List<RoundResultDto>();
        public Room Room;
        public Room RevengeRoom;
        public Tournament Tournament;
        public int PlayoffRound;
        public GameResult Result;
        private readonly Stopwatch _clock = new Stopwatch();

        public Game(string id, ArenaResourceDto arena, string lang, List<Player> players, int betSoft)
        {
            Id = id;
            Arena = arena;
            Lang = lang;
            Players = players.ToList();
            BetSoft = betSoft;
        }

        public double Now => _clock.Elapsed.TotalSeconds;

        public void StartClock()
        {
            _clock.Start();
        }

        public Round Current => Results.Count < Rounds.Count ? Rounds[Rounds.Count - 1] : null;

        // A finished game is restored only until its rematch countdown ends.
        public bool Over => Result != null && Now > Rounds[Rounds.Count - 1].End + Data.Seed.Timing.ResultScreenTimeout + Data.Seed.Timing.ClientRevengeTimeout;

        public bool Playing(Player p)
        {
            return !p.IsBot && p.Game == this && !Left.Contains(p.Id);
        }

        public void Broadcast(string code, object data)
        {
            foreach (var p in Players.Where(Playing))
            {
                GameSocket.Send(p, code, data);
            }
        }

        public GameStateSyncDto Sync(double time)
        {
            var current = Current;
            return new GameStateSyncDto
            {
                GameId = Id,
                TotalRounds = Arena.Rounds,
                ArenaId = Arena.Info.Id,
                BetSoft = BetSoft,
                TotalGameTimeSec = (float)time,
                Rounds = Rounds.Select(r => r.Description).ToArray(),
                RoundResults = Results.ToArray(),
                CurrentWords = current == null ? new SubmitedWord[0] : current.Latest.Values.ToArray(),
                GameResult = Result,
                BonusTimeSec = Data.Seed.Timing.BonusTimeSec,
                PlayoffRound = PlayoffRound,
                PlayoffPrizeTotalHard = Tournament?.PrizeHard ?? 0
            };
        }

        // The round's score of a player: the best word (MOST_VALUABLE) or the sum of the words (CUMULATIVE).
        public int RoundScore(Round r, string playerId)
        {
            var words = r.Words[playerId];
            if (words.Count == 0)
            {
                return 0;
            }
            return Arena.ScoreMode == "CUMULATIVE" ? words.Sum(w => w.Score) : words.Max(w => w.Score);
        }

        public int Total(string playerId, int rounds)
        {
            return Rounds.Take(rounds).Sum(r => RoundScore(r, playerId));
        }

        public RoundResultWordInfo WordStat(Round r, string playerId)
        {
            var best = r.Words[playerId].OrderByDescending(w => w.Score).FirstOrDefault();
            if (best == null)
            {
                return new RoundResultWordInfo { RoundPart = RoundPart.Finish, Word = "", Score = 0 };
            }
            return new RoundResultWordInfo { RoundPart = best.RoundPart, Word = best.Word, Score = RoundScore(r, playerId) };
        }

        public GameResultRank Rank(string playerId, int rounds)
        {
            var total = Total(playerId, rounds);
            var place = 1 + Players.Count(p => Total(p.Id, rounds) > total);
            return place <= 3 ? (GameResultRank)place : GameResultRank.None;
        }
    }

    public static class Games
    {
        public static readonly Dictionary<string, Game> ById = new Dictionary<string, Game>();
        private static readonly string[] _counters = { "use_time", "use_letter", "use_hint", "use_spy" };

        public static void Start(Game g)
        {
            ById[g.Id] = g;
            foreach (var p in g.Players.Where(p => !p.IsBot && !g.Left.Contains(p.Id)))
            {
                p.Game = g;
                Store.Count(p, "enter_game", 1, g.Arena.Info.Id);
            }
            _ = Task.Run(() => Run(g));
        }

        private static async Task Run(Game g)
        {
            try
            {
                var timing = Data.Seed.Timing;
                await Task.Delay(TimeSpan.FromSeconds(timing.StartDelaySec));
                lock (Store.Lock)
                {
                    g.StartClock();
                }
                var used = new HashSet<string>();
                for (var k = 0; k < g.Arena.Rounds; k++)
                {
                    Round r;
                    lock (Store.Lock)
                    {
                        r = NewRound(g, k == 0 ? 0 : g.Rounds[k - 1].End + timing.ResultScreenTimeout, used);
                        g.Rounds.Add(r);
                        g.Broadcast("GameStateSync", g.Sync(Math.Max(g.Now, r.Start)));
                    }
                    await Until(g, r.PlayStart);
                    while (true)
                    {
                        lock (Store.Lock)
                        {
                            if (g.Now >= r.End)
                            {
                                FinishRound(g, r);
                                break;
                            }
                            Bots(g, r);
                        }
                        await Task.Delay(100);
                    }
                    await Until(g, r.End + timing.ResultScreenTimeout);
                }
                lock (Store.Lock)
                {
                    Finish(g);
                }
                await Task.Delay(TimeSpan.FromSeconds(timing.ServerRevengeTimeout + 30));
                lock (Store.Lock)
                {
                    ById.Remove(g.Id);
                    foreach (var p in g.Players.Where(p => p.Game == g))
                    {
                        p.Game = null;
                    }
                }
            }
            catch (Exception e)
            {
                Program.Log($"game {g.Id} failed: {e}");
            }
        }

        private static async Task Until(Game g, double time)
        {
            var wait = time - g.Now;
            if (wait > 0)
            {
                await Task.Delay(TimeSpan.FromSeconds(wait));
            }
        }

        private static Round NewRound(Game g, double start, HashSet<string> used)
        {
            var word = Data.RandomRoundWord(g.Lang);
            for (var i = 0; i < 20 && used.Contains(word); i++)
            {
                word = Data.RandomRoundWord(g.Lang);
            }
            used.Add(word);
            var r = new Round
            {
                Start = start,
                BaseTimeSec = g.Arena.Duration,
                Description = new RoundDescription
                {
                    Players = g.Players.Select(Store.RoundInfo).ToArray(),
                    Word = word,
                    BonusChar = Data.RandomBonusChar(g.Lang),
                    TimeSec = g.Arena.Duration,
                    PreRoundTime = Data.Seed.Timing.PreRoundTime,
                    UsedPowerUps = new PowerUpUsage[0]
                }
            };
            var candidates = Data.WordsFrom(g.Lang, word);
            foreach (var p in g.Players)
            {
                r.Words[p.Id] = new List<RoundResultWordInfo>();
                if (p.IsBot)
                {
                    r.BotWords[p.Id] = new Queue<string>(candidates.OrderBy(_ => Random.Shared.Next()));
                    r.BotNext[p.Id] = r.PlayStart + BotPause();
                }
            }
            return r;
        }

        private static double BotPause()
        {
            var timing = Data.Seed.Timing;
            return timing.BotWordMinSec + Random.Shared.NextDouble() * (timing.BotWordMaxSec - timing.BotWordMinSec);
        }

        private static void Bots(Game g, Round r)
        {
            foreach (var id in r.BotWords.Keys)
            {
                if (g.Now < r.BotNext[id] || r.BotWords[id].Count == 0)
                {
                    continue;
                }
                r.BotNext[id] = g.Now + BotPause();
                Accept(g, r, g.Players.First(p => p.Id == id), r.BotWords[id].Dequeue());
            }
        }

        public static void Submit(Player p, string gameId, string word)
        {
            var g = p.Game;
            var r = g?.Current;
            word = (word ?? "").Trim().ToUpperInvariant();
            var now = g?.Now ?? 0;
            if (r == null || (gameId != null && gameId != g.Id) || now < r.PlayStart || now >= r.End || !g.Playing(p)
                || word.Length < 3
                || !Data.Fits(word, r.Description.Word + (r.BonusOpen.Contains(p.Id) ? r.Description.BonusChar.ToString() : ""))
                || !Data.Words(g.Lang).Contains(word)
                || r.Words[p.Id].Any(w => w.Word == word))
            {
                GameSocket.Send(p, "WordRejected", new SubmitedWord { GameId = gameId, PlayerId = p.Id, Word = word });
                return;
            }
            Accept(g, r, p, word);
        }

        private static void Accept(Game g, Round r, Player p, string word)
        {
            var part = Part(g, r);
            var factor = g.Arena.DisableRoundPart ? 1 : part == RoundPart.Start ? 3 : part == RoundPart.Middle ? 2 : 1;
            r.Words[p.Id].Add(new RoundResultWordInfo { Word = word, Score = Data.Score(g.Lang, word) * factor, RoundPart = part });
            var current = g.RoundScore(r, p.Id);
            // Playoff: the extra point goes to the first to score and passes only to a player who goes above its holder.
            var holder = r.Description.ExtraPointPlayerId;
            if (g.Arena.IsPlayoffGameMode && holder != p.Id && current > (holder == null ? 0 : g.RoundScore(r, holder)))
            {
                r.Description.ExtraPointPlayerId = p.Id;
            }
            var submitted = new SubmitedWord
            {
                GameId = g.Id,
                PlayerId = p.Id,
                Word = word,
                CurrentScore = current,
                TotalScore = g.Total(p.Id, g.Rounds.Count - 1) + current,
                RoundPart = part,
                TimeSec = (float)g.Now,
                ExtraPointPlayerId = r.Description.ExtraPointPlayerId
            };
            r.Latest[p.Id] = submitted;
            g.Broadcast("WordAccepted", submitted);
            for (var length = 3; length <= Math.Min(word.Length, 7); length++)
            {
                Store.Count(p, "send_word_" + length, 1, g.Arena.Info.Id);
            }
        }

        // The third of the client's round timer (TimeSec - 1 s, set back by AddTime) the word falls in.
        private static RoundPart Part(Game g, Round r)
        {
            var progress = (g.Now - r.PlayStart - r.AddedSec) / (r.BaseTimeSec - 1);
            return progress < 0.33 ? RoundPart.Start : progress < 0.66 ? RoundPart.Middle : RoundPart.Finish;
        }

        public static void UsePowerUp(Player p, string gameId, PowerUp powerUp)
        {
            var g = p.Game;
            var r = g?.Current;
            if (r == null || (gameId != null && gameId != g.Id) || g.Now < r.PlayStart || g.Now >= r.End
                || p.PowerUps.GetValueOrDefault(powerUp) <= 0
                || (powerUp == PowerUp.AddTime && r.Description.UsedPowerUps.Any(u => u.PowerUp == PowerUp.AddTime)))
            {
                Program.Log($"power-up {powerUp} of {p.Id} refused");
                return;
            }
            p.PowerUps[powerUp]--;
            Store.Count(p, "use_powerup", 1, g.Arena.Info.Id);
            Store.Count(p, _counters[(int)powerUp], 1, g.Arena.Info.Id);
            var time = (float)g.Now;
            r.Description.UsedPowerUps = r.Description.UsedPowerUps.Append(new PowerUpUsage { PlayerId = p.Id, TimeSec = time, PowerUp = powerUp }).ToArray();
            var ack = new UsedPowerUpResult { PowerUp = powerUp, UseTimeSec = time, BonusCharacter = r.Description.BonusChar };
            switch (powerUp)
            {
                case PowerUp.AddTime:
                    ack.AddTimeSec = Data.Seed.Timing.AddTimeSec;
                    r.Description.TimeSec += ack.AddTimeSec;
                    r.AddedSec += ack.AddTimeSec;
                    g.Broadcast("AckUsePowerUp", ack);
                    return;
                case PowerUp.BonusChar:
                    r.BonusOpen.Add(p.Id);
                    break;
            }
            GameSocket.Send(p, "AckUsePowerUp", ack);
        }

        private static void FinishRound(Game g, Round r)
        {
            var rounds = g.Rounds.Count;
            g.Results.Add(new RoundResultDto
            {
                Word = r.Description.Word,
                ResultScreenTimeout = Data.Seed.Timing.ResultScreenTimeout,
                PlayerStates = g.Players.Select(p => new PlayerRoundStat
                {
                    Player = Store.RoundInfo(p),
                    WordStats = g.Rounds.Select(x => g.WordStat(x, p.Id)).ToArray(),
                    ResultRank = g.Rank(p.Id, rounds),
                    AcceptedWords = r.Words[p.Id].Select(w => w.Word).ToArray(),
                    ExtraPoint = r.Description.ExtraPointPlayerId == p.Id ? 1 : 0
                }).ToArray()
            });
            g.Broadcast("GameStateSync", g.Sync(Math.Max(g.Now, r.End)));
        }

        private static void Finish(Game g)
        {
            var rounds = g.Rounds.Count;
            var pool = g.BetSoft * g.Players.Count;
            var winners = g.Players.Where(p => g.Rank(p.Id, rounds) == GameResultRank.Place1).ToList();
            var results = new List<PlayerGameResult>();
            foreach (var p in g.Players)
            {
                var rank = g.Rank(p.Id, rounds);
                var won = winners.Contains(p);
                var soft = won ? pool / winners.Count : 0;
                var words = g.Rounds.Sum(r => r.Words[p.Id].Count);
                var exp = won ? Data.Seed.WinExp : Data.Seed.PlayExp;
                results.Add(new PlayerGameResult
                {
                    PlayerInfo = Store.Info(p, g.BetSoft),
                    Rank = rank,
                    // The playoff rounds the player ended holding the extra point.
                    ExtraPoint = g.Rounds.Count(x => x.Description.ExtraPointPlayerId == p.Id),
                    Prize = new GamePrize { Money = new Money { TotalSoft = soft }, Exp = exp, Intelligence = words }
                });
                p.Results.Add((DateTime.UtcNow, words, soft));
                if (p.IsBot)
                {
                    p.Counters["intelligence"] = p.Counter("intelligence") + words;
                    p.Counters["soft_won"] = p.Counter("soft_won") + soft;
                    p.Counters["win"] = p.Counter("win") + (won ? 1 : 0);
                    continue;
                }
                p.Soft += soft;
                Store.AddExp(p, exp);
                p.WinInARowCurrent = won ? p.WinInARowCurrent + 1 : 0;
                p.WinInARow = Math.Max(p.WinInARow, p.WinInARowCurrent);
                var arena = g.Arena.Info.Id;
                Store.Count(p, "play", 1, arena);
                Store.Count(p, "win", won ? 1 : 0, arena);
                Store.Count(p, "soft_won", soft, arena);
                Store.Count(p, "intelligence", words, arena);
            }
            g.Result = new GameResult
            {
                PlayerResults = results.ToArray(),
                PrizeTotalSoft = pool,
                ClientRevengeTimeout = Data.Seed.Timing.ClientRevengeTimeout,
                ServerRevengeTimeout = Data.Seed.Timing.ServerRevengeTimeout
            };
            var last = g.Rounds[rounds - 1];
            g.Broadcast("GameStateSync", g.Sync(Math.Max(g.Now, last.End + Data.Seed.Timing.ResultScreenTimeout)));
            if (g.Tournament != null)
            {
                var winner = winners.Count == 1 ? winners[0] : winners.OrderBy(_ => Random.Shared.Next()).First();
                Tournaments.GameFinished(g.Tournament, g, winner);
            }
        }
    }
}
