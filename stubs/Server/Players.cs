// Stand-in for the game's server (not available here): players kept in memory: money, power-ups, level, tiles, counters, quests.
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Quests.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GameServer
{
    public class Player
    {
        public string Id;
        public string Nickname;
        public bool IsBot;
        public string Locale = "en";
        public int Soft;
        public int Hard;
        public int Level = 1;
        public int Exp;
        public Dictionary<PowerUp, int> PowerUps = new Dictionary<PowerUp, int>();
        public List<string> Tiles = new List<string>();
        public string ActiveTile;
        public string OneSignalId;
        public bool Purchaser;
        public DateTime HourlyNext;
        public DateTime VideoNext;
        public int VideoViews;
        public Dictionary<string, int> ActionUses = new Dictionary<string, int>();
        public List<LevelUpDto> PendingLevelUps = new List<LevelUpDto>();
        // Counters named as the quests' action (the client shows the term "quest_{action}") and the achievements'
        // Meta "stat": enter_game, play, win, soft_won, intelligence, send_word_3..7 (words of at least that length),
        // use_powerup, use_time, use_letter, use_hint, use_spy, send_message, watch_video, tiles.
        public Dictionary<string, int> Counters = new Dictionary<string, int>();
        public int WinInARow;
        public int WinInARowCurrent;
        public List<(DateTime At, int Intelligence, int Soft)> Results = new List<(DateTime, int, int)>();
        public List<DailyQuestEntry> Daily;
        public DailyQuestEntry Weekly;
        public DateTime QuestDay;

        public Connection Connection;
        public Room Room;
        public Game Game;
        public Tournament Tournament;

        public string AvatarUrl => $"{Store.BaseUrl}/avatar/{Id}.png";

        public int Counter(string name)
        {
            return Counters.TryGetValue(name, out var value) ? value : 0;
        }
    }

    public static class Store
    {
        public static readonly object Lock = new object();
        public static string BaseUrl = "http://127.0.0.1";
        public static readonly Dictionary<string, Player> Players = new Dictionary<string, Player>();
        public static readonly Dictionary<string, string> SocialTokens = new Dictionary<string, string>();
        // What every profile answers for the analytics switch (testers are left out) and the remote log; the players
        // of this stand-in are test accounts until POST /admin/profile says otherwise.
        public static bool Tester = true;
        public static bool LogEnabled;

        public static void AddBots()
        {
            foreach (var bot in Data.Seed.Bots)
            {
                var p = New(bot.Id, bot.Nickname);
                p.IsBot = true;
                p.Counters["intelligence"] = bot.IntelligenceTotal;
                p.Counters["soft_won"] = bot.SoftTotalWin;
                p.Counters["win"] = bot.TotalWins;
            }
        }

        public static Player New(string id, string nickname)
        {
            var seed = Data.Seed.NewPlayer;
            var p = new Player
            {
                Id = id,
                Nickname = nickname,
                Soft = seed.Soft,
                Hard = seed.Hard,
                PowerUps = new Dictionary<PowerUp, int>(seed.PowerUps),
                Tiles = seed.Tiles.ToList(),
                ActiveTile = seed.ActiveTile,
                HourlyNext = DateTime.UtcNow,
                VideoNext = DateTime.UtcNow
            };
            Players[id] = p;
            return p;
        }

        // Any id the client brings is a player: unknown ones (e.g. after a server restart) are created.
        public static Player Get(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            return Players.TryGetValue(id, out var p) ? p : New(id, "Guest" + Random.Shared.Next(1000, 10000));
        }

        public static UserInfo Profile(Player p)
        {
            return new UserInfo
            {
                PlayerId = p.Id,
                NickName = p.Nickname,
                Level = p.Level,
                LevelExpCurrent = p.Exp,
                LevelExpTotal = p.Level * Data.Seed.LevelExpStep,
                AvatarUrl = p.AvatarUrl,
                Soft = p.Soft,
                Hard = p.Hard,
                PowerUps = new Dictionary<PowerUp, int>(p.PowerUps),
                Region = "EU",
                Badges = new List<BadgeInfo>(),
                LogEnabled = LogEnabled,
                Tester = Tester,
                Purchaser = p.Purchaser,
                CheaterStatus = null
            };
        }

        public static GamePlayerInfo Info(Player p, int betSoft)
        {
            return new GamePlayerInfo { PlayerId = p.Id, Nickname = p.Nickname, AvatarUrl = p.AvatarUrl, BetSoft = betSoft };
        }

        public static RoundUserInfo RoundInfo(Player p)
        {
            return new RoundUserInfo { PlayerId = p.Id, Nickname = p.Nickname, AvatarUrl = p.AvatarUrl };
        }

        public static void Credit(Player p, ConsumableResource item)
        {
            foreach (var c in item.Counts)
            {
                var amount = c.Count + c.BonusCount;
                switch (c.Type)
                {
                    case ShopItemType.Gems:
                        p.Hard += amount;
                        break;
                    case ShopItemType.Coins:
                        p.Soft += amount;
                        break;
                    default:
                        AddPowerUp(p, (PowerUp)(c.Type - ShopItemType.AddTime), amount);
                        break;
                }
            }
        }

        public static void AddPowerUp(Player p, PowerUp powerUp, int amount)
        {
            p.PowerUps[powerUp] = p.PowerUps.GetValueOrDefault(powerUp) + amount;
        }

        // Pays a price in hard currency when it has one, else in soft; false when the player has too little.
        public static bool Pay(Player p, ResourceInfoDto info)
        {
            if (info.PriceHC != 0)
            {
                if (p.Hard < info.PriceHC)
                {
                    return false;
                }
                p.Hard -= info.PriceHC;
                return true;
            }
            if (p.Soft < info.PriceSC)
            {
                return false;
            }
            p.Soft -= info.PriceSC;
            return true;
        }

        public static void AddExp(Player p, int exp)
        {
            p.Exp += exp;
            while (p.Exp >= p.Level * Data.Seed.LevelExpStep)
            {
                p.Exp -= p.Level * Data.Seed.LevelExpStep;
                p.Level++;
                // The reward is paid as the level is reached; the client hears of it at its next level-up request.
                var levelUp = new LevelUpDto
                {
                    PrevLevel = p.Level - 1,
                    NewLevel = p.Level,
                    Reward = new ConsumableResource
                    {
                        Info = new ResourceInfoDto { Id = "level_up_" + p.Level, Meta = new Dictionary<string, string>() },
                        Counts = new[]
                        {
                            new StackCount { Type = ShopItemType.Gems, Count = Data.Seed.LevelUpGems },
                            new StackCount { Type = ShopItemType.Coins, Count = Data.Seed.LevelUpCoins * p.Level }
                        }
                    }
                };
                p.PendingLevelUps.Add(levelUp);
                Credit(p, levelUp.Reward);
            }
        }

        // Adds to a counter and to the daily quests that count the same action (in any arena, or in that one).
        public static void Count(Player p, string counter, int amount, string arenaId = null)
        {
            if (amount == 0 || p.IsBot)
            {
                return;
            }
            p.Counters[counter] = p.Counter(counter) + amount;
            foreach (var q in Quests(p).Where(q => q.action == counter && q.status == "InProgress"))
            {
                if (q.arena != null && q.arena != arenaId)
                {
                    continue;
                }
                q.currentAmount = Math.Min(q.goalAmount, q.currentAmount + amount);
                if (q.currentAmount >= q.goalAmount)
                {
                    q.status = "Complete";
                }
            }
        }

        // Today's three daily quests (drawn anew each UTC day) and the week's quest.
        public static List<DailyQuestEntry> Quests(Player p)
        {
            var today = DateTime.UtcNow.Date;
            if (p.Daily == null || p.QuestDay != today)
            {
                p.QuestDay = today;
                p.Daily = Data.Seed.DailyQuests.OrderBy(_ => Random.Shared.Next()).Take(3).Select(q => NewQuest(q, today.AddDays(1))).ToList();
            }
            if (p.Weekly == null || DateTime.Parse(p.Weekly.expiredTime, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal) <= DateTime.UtcNow)
            {
                var monday = today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
                p.Weekly = NewQuest(Data.Seed.WeeklyQuest, monday.AddDays(7));
            }
            return p.Daily;
        }

        public static DailyQuestEntry NewQuest(DailyQuestEntry seed, DateTime expires)
        {
            return new DailyQuestEntry
            {
                id = seed.id,
                action = seed.action,
                goalAmount = seed.goalAmount,
                currentAmount = 0,
                arena = seed.arena,
                rewardType = seed.rewardType,
                rewardAmount = seed.rewardAmount,
                value = seed.value,
                expiredTime = expires.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture),
                status = "InProgress",
                changeable = seed.changeable,
                clientTracked = seed.clientTracked
            };
        }

        // Quest reward types: Diamond, Gold, Exp (daily); Diamond, Gold, ExtraTime, Spy, Hint, ExtraLetter (weekly).
        public static void PayQuestReward(Player p, string rewardType, int amount)
        {
            switch (rewardType)
            {
                case "Diamond":
                    p.Hard += amount;
                    break;
                case "Gold":
                    p.Soft += amount;
                    break;
                case "Exp":
                    AddExp(p, amount);
                    break;
                case "ExtraTime":
                    AddPowerUp(p, PowerUp.AddTime, amount);
                    break;
                case "ExtraLetter":
                    AddPowerUp(p, PowerUp.BonusChar, amount);
                    break;
                case "Hint":
                    AddPowerUp(p, PowerUp.Help, amount);
                    break;
                case "Spy":
                    AddPowerUp(p, PowerUp.ShowWords, amount);
                    break;
            }
        }

        // type intel|coin, period day|week|all.
        public static int LeaderboardScore(Player p, string type, string period)
        {
            if (period == "day" || period == "week")
            {
                var since = period == "day" ? DateTime.UtcNow.Date : DateTime.UtcNow.AddDays(-7);
                var results = p.Results.Where(r => r.At >= since);
                return type == "coin" ? results.Sum(r => r.Soft) : results.Sum(r => r.Intelligence);
            }
            return p.Counter(type == "coin" ? "soft_won" : "intelligence");
        }
    }
}
