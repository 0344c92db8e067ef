// Stand-in for the game's server (not available here): the web API under {GAME_STANDIN_URL}/api.example/{prod,stage}: profile, collections, bonuses, shop, achievements, leaderboard, chat, quests.
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Leaderboard.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class WebApi
    {
        private static readonly HashSet<string> _receipts = new HashSet<string>();
        private static readonly string[] _stores = { "google", "appstore", "facebook", "amazon" };

        public static IResult Json(object data, int status = 200)
        {
            return Results.Content(JsonConvert.SerializeObject(data), "application/json", null, status);
        }

        public static IResult Error(int status, string message)
        {
            Program.Log($"http error {status}: {message}");
            return Json(new { type = "error", message }, status);
        }

        public static async Task<JObject> Body(HttpRequest request)
        {
            using var reader = new StreamReader(request.Body);
            var text = await reader.ReadToEndAsync();
            try
            {
                return string.IsNullOrWhiteSpace(text) ? new JObject() : JObject.Parse(text);
            }
            catch (JsonException)
            {
                return new JObject();
            }
        }

        public static string Str(JObject body, string name)
        {
            return (string)body.GetValue(name, StringComparison.OrdinalIgnoreCase);
        }

        // Every handler runs under the store's lock, with the request's JSON body read first.
        private static void Get(WebApplication app, string path, Func<HttpRequest, IResult> handler)
        {
            app.MapGet("/api.example/{env}" + path, (HttpRequest request) =>
            {
                lock (Store.Lock)
                {
                    return Run(() => handler(request));
                }
            });
        }

        private static void Post(WebApplication app, string path, Func<HttpRequest, JObject, IResult> handler)
        {
            app.MapPost("/api.example/{env}" + path, async (HttpRequest request) =>
            {
                var body = await Body(request);
                Program.Log($"POST {request.Path} {body.ToString(Formatting.None)}");
                lock (Store.Lock)
                {
                    return Run(() => handler(request, body));
                }
            });
        }

        private static IResult Run(Func<IResult> handler)
        {
            try
            {
                return handler();
            }
            catch (Exception e)
            {
                return Error(400, e.Message);
            }
        }

        private static Player Player(HttpRequest request, string name)
        {
            return Store.Get(request.Query[name]);
        }

        private static PlayerTilesDto Tiles(Player p)
        {
            return new PlayerTilesDto { OwnedTiles = p.Tiles.ToArray(), Active = p.ActiveTile };
        }

        private static ConsumableResource Item(string id)
        {
            return Data.Seed.ShopItems.Concat(Data.Seed.SpecialOffers.Select(o => o.item)).FirstOrDefault(i => i.Info.Id == id);
        }

        // A player watches up to VideoImpressionCap videos; the last one starts a wait of VideoCooldownSec, after which
        // the count starts again.
        private static void RenewVideos(Player p, DateTime now)
        {
            if (p.VideoViews >= Data.Seed.VideoImpressionCap && p.VideoNext <= now)
            {
                p.VideoViews = 0;
            }
        }

        public static void Map(WebApplication app)
        {
            Post(app, "/user/auth", (r, body) =>
            {
                var social = Str(body, "fbToken");
                var id = Str(body, "identityId");
                if (string.IsNullOrEmpty(social))
                {
                    id = Guid.NewGuid().ToString("N");
                }
                else if (Store.SocialTokens.TryGetValue(social, out var bound))
                {
                    id = bound;
                }
                else
                {
                    id = string.IsNullOrEmpty(id) ? Guid.NewGuid().ToString("N") : id;
                    Store.SocialTokens[social] = id;
                }
                Store.Get(id);
                return Json(new { identityId = id });
            });
            Get(app, "/user/profile", r => Json(Store.Profile(Player(r, "identityId"))));
            Post(app, "/user/nickname", (r, body) =>
            {
                var p = Store.Get(Str(body, "identityId"));
                var nickname = Str(body, "nickname");
                if (p == null || string.IsNullOrWhiteSpace(nickname))
                {
                    return Error(400, "no player or nickname");
                }
                p.Nickname = nickname;
                return Json(Store.Profile(p));
            });
            Post(app, "/user/level/up", (r, body) =>
            {
                var p = Store.Get(Str(body, "identityId"));
                // Newest first: the client walks the list in reverse (LevelUpController).
                var levelUps = p.PendingLevelUps.AsEnumerable().Reverse().ToArray();
                p.PendingLevelUps.Clear();
                return Json(levelUps);
            });
            Get(app, "/user/statistic", r =>
            {
                var p = Player(r, "identityId");
                var intelligence = p.Counter("intelligence");
                return Json(new UserStatistic
                {
                    Id = p.Id,
                    IntelligenceTotal = intelligence,
                    Rating = intelligence,
                    Position = 1 + Store.Players.Values.Count(o => o.Counter("intelligence") > intelligence),
                    TotalWins = p.Counter("win"),
                    WinInARow = p.WinInARow,
                    WinInARowCurrent = p.WinInARowCurrent,
                    SoftTotalWin = p.Counter("soft_won"),
                    TotalWordsOf7Chars = p.Counter("send_word_7")
                });
            });

            Get(app, "/collections/arenas", r =>
            {
                if (string.IsNullOrEmpty(r.Query["version"]))
                {
                    return Json(new
                    {
                        Arenas = Data.Seed.Arenas.Select(a => new
                        {
                            a.Info.Id,
                            BetSoft = a.Info.PriceSC,
                            ResourceInfo = new ResourceInfo { Id = a.Info.Id, UnlockLevel = a.Info.Level }
                        })
                    });
                }
                var withPrivate = r.Query["include_private"] == "true";
                return Json(Data.Seed.Arenas.Where(a => withPrivate || !a.PrivateArena));
            });
            Get(app, "/collections/tiles", r => Json(Data.Seed.Tiles));
            Get(app, "/collections/tiles/{id}", r => Json(Tiles(Store.Get((string)r.RouteValues["id"]))));
            Post(app, "/collections/tiles/select", (r, body) =>
            {
                var p = Store.Get(Str(body, "playerId"));
                var tile = Str(body, "tileId");
                if (p == null || !p.Tiles.Contains(tile))
                {
                    return Error(400, "tile not owned");
                }
                p.ActiveTile = tile;
                return Json(Tiles(p));
            });
            Post(app, "/collections/tiles", (r, body) =>
            {
                var p = Store.Get(Str(body, "playerId"));
                var tile = Data.Seed.Tiles.FirstOrDefault(t => t.Info.Id == Str(body, "tileId"));
                if (p == null || tile == null)
                {
                    return Error(404, "no such tile");
                }
                if (p.Tiles.Contains(tile.Info.Id))
                {
                    return Error(400, "tile already owned");
                }
                if (!Store.Pay(p, tile.Info))
                {
                    return Error(400, "not enough money");
                }
                p.Tiles.Add(tile.Info.Id);
                Store.Count(p, "tiles", 1);
                return Json(Tiles(p));
            });

            Get(app, "/bonus/rewarded", r =>
            {
                var p = Player(r, "playerId");
                var now = DateTime.UtcNow;
                RenewVideos(p, now);
                return Json(new PlayerVideoStatusDto
                {
                    Bonus = Data.Seed.VideoBonus,
                    ImpressionCap = Data.Seed.VideoImpressionCap - p.VideoViews,
                    NextTime = p.VideoNext > now ? p.VideoNext : now,
                    CurrentTime = now
                });
            });
            Get(app, "/bonus/rewarded/callback", r =>
            {
                var p = Player(r, "uid");
                var now = DateTime.UtcNow;
                RenewVideos(p, now);
                if (p.VideoViews >= Data.Seed.VideoImpressionCap)
                {
                    return Error(400, "no rewarded video available");
                }
                p.VideoViews++;
                if (p.VideoViews >= Data.Seed.VideoImpressionCap)
                {
                    p.VideoNext = now.AddSeconds(Data.Seed.VideoCooldownSec);
                }
                Store.Credit(p, Data.Seed.VideoBonus);
                Store.Count(p, "watch_video", 1);
                return Json(new { result = "ok" });
            });
            Get(app, "/bonus/hourly", r =>
            {
                var p = Player(r, "playerId");
                var now = DateTime.UtcNow;
                return Json(new BonusNextTimeDto { NextTime = p.HourlyNext > now ? p.HourlyNext : now, CurrentTime = now });
            });
            Post(app, "/bonus/hourly", (r, body) =>
            {
                var p = Player(r, "playerId");
                var now = DateTime.UtcNow;
                if (p.HourlyNext > now)
                {
                    return Json(new BonusClaimDto { Bonus = new ConsumableResource { Info = Data.Seed.HourlyBonus.Info, Counts = new StackCount[0] }, NextTime = p.HourlyNext, CurrentTime = now });
                }
                p.HourlyNext = now.AddSeconds(Data.Seed.HourlyBonusIntervalSec);
                Store.Credit(p, Data.Seed.HourlyBonus);
                return Json(new BonusClaimDto { Bonus = Data.Seed.HourlyBonus, NextTime = p.HourlyNext, CurrentTime = now });
            });
            Get(app, "/rewarded_actions", r =>
            {
                if (string.IsNullOrEmpty(r.Query["actionId"]))
                {
                    return Json(Data.Seed.RewardedActions);
                }
                var p = Player(r, "playerId");
                string id = r.Query["actionId"];
                return Json(new { entry = Data.Seed.RewardedActions.FirstOrDefault(a => a.Id == id), usedCount = p.ActionUses.GetValueOrDefault(id) });
            });
            Post(app, "/rewarded_actions", (r, body) =>
            {
                var p = Store.Get(Str(body, "identityId"));
                var id = Str(body, "actionId");
                var action = Data.Seed.RewardedActions.FirstOrDefault(a => a.Id == id);
                var used = p == null ? 0 : p.ActionUses.GetValueOrDefault(id ?? "");
                if (p == null || action == null || used >= action.MaxRepeat)
                {
                    return Json(new { success = false, entry = action, usedCount = used });
                }
                p.ActionUses[id] = ++used;
                p.Hard += action.Gems;
                p.Soft += action.Coins;
                Store.AddPowerUp(p, PowerUp.AddTime, action.ExtraTime);
                Store.AddPowerUp(p, PowerUp.Help, action.Hint);
                Store.AddPowerUp(p, PowerUp.BonusChar, action.ExtraLetter);
                Store.AddPowerUp(p, PowerUp.ShowWords, action.Spy);
                return Json(new { success = true, entry = action, usedCount = used });
            });

            Get(app, "/shop/items", r => Json(Data.Seed.ShopItems));
            Get(app, "/shop/offers", r => Json(new SpecialOffersInfo { items = Data.Seed.SpecialOffers }));
            Post(app, "/shop/buy", (r, body) =>
            {
                var p = Store.Get(Str(body, "playerId"));
                var item = Item(Str(body, "packId"));
                if (p == null || item == null)
                {
                    return Error(404, "no such pack");
                }
                if (item.Info.PriceHC == 0 && item.Info.PriceSC == 0)
                {
                    return Error(400, "sold for real money only");
                }
                if (!Store.Pay(p, item.Info))
                {
                    return Error(400, "not enough money");
                }
                Store.Credit(p, item);
                return Json(Store.Profile(p));
            });
            Post(app, "/store/checkout/{store}", (r, body) =>
            {
                var p = Store.Get(Str(body, "identityId"));
                var item = Item(Str(body, "productId"));
                var receipt = Str(body, "purchaseToken");
                receipt = string.IsNullOrEmpty(receipt) ? Str(body, "receiptId") : receipt;
                if (!_stores.Contains((string)r.RouteValues["store"]) || p == null || item == null || item.PriceUsd <= 0)
                {
                    return Error(404, "no such store or product");
                }
                if (string.IsNullOrEmpty(receipt) || !_receipts.Add(receipt))
                {
                    return Error(400, "receipt missing or already used");
                }
                Store.Credit(p, item);
                p.Purchaser = true;
                return Json(new { result = "ok" });
            });

            Get(app, "/server/time", r => Json(new ServerTimeDto { CurrentUtcTime = DateTime.UtcNow }));
            Get(app, "/maintenance/check", r => Json(Data.Seed.Maintenance));
            Get(app, "/chat", r => Json(Data.Seed.Chat));
            Post(app, "/onesignal", (r, body) =>
            {
                var p = Store.Get(Str(body, "identityId"));
                if (p == null)
                {
                    return Error(404, "Player not found");
                }
                p.OneSignalId = Str(body, "oneSignalId");
                return Json(new { result = "ok" });
            });

            Get(app, "/achievements/{id}", r =>
            {
                var p = Store.Get((string)r.RouteValues["id"]);
                return Json(Data.Seed.Achievements.Select(a => new AchievementInfo
                {
                    Id = a.Id,
                    Meta = a.Meta,
                    Next = a.Next,
                    GoalAmount = a.GoalAmount,
                    ProgressType = a.ProgressType,
                    CurrentAmount = Math.Min(a.GoalAmount, p.Counter(a.Meta.GetValueOrDefault("stat") ?? ""))
                }));
            });
            Get(app, "/leaderboard", r =>
            {
                var p = Player(r, "playerId");
                string type = r.Query["type"];
                string period = r.Query["period"];
                var top = int.TryParse(r.Query["topn"], out var n) ? n : 100;
                // Players without a score are left out (the player itself aside), of the list and of the place.
                var ranked = Store.Players.Values
                    .Select(o => new LeaderboardEntry { PlayerId = o.Id, AvatarUrl = o.AvatarUrl, Name = o.Nickname, Score = Store.LeaderboardScore(o, type, period) })
                    .Where(e => e.Score > 0 || e.PlayerId == p.Id)
                    .OrderByDescending(e => e.Score).ThenBy(e => e.Name, StringComparer.Ordinal).ToList();
                var day = Store.Players.Values.OrderByDescending(o => Store.LeaderboardScore(o, type, "day")).First();
                return Json(new LeaderboardInfo
                {
                    DayLeader = new LeaderboardEntry { PlayerId = day.Id, AvatarUrl = day.AvatarUrl, Name = day.Nickname, Score = Store.LeaderboardScore(day, type, "day") },
                    Top = ranked.Take(top).ToList(),
                    CurrentPlayer = ranked.First(e => e.PlayerId == p.Id),
                    // Zero-based: the client adds 1 (LeaderboardsView).
                    CurrentPlayerPlace = ranked.FindIndex(e => e.PlayerId == p.Id)
                });
            });

            Get(app, "/quest/daily/{id}", r =>
            {
                var p = Store.Get((string)r.RouteValues["id"]);
                // The weekly quest goes out in the daily quests' shape (the game's WeeklyQuestEntry lacks id and status).
                return Json(new { daily = Store.Quests(p), weekly = p.Weekly });
            });
            Post(app, "/quest/daily/change", (r, body) =>
            {
                var p = Store.Get(Str(body, "playerId"));
                var quests = Store.Quests(p);
                var index = quests.FindIndex(q => q.id == Str(body, "questId") && q.changeable && q.status == "InProgress");
                var fresh = Data.Seed.DailyQuests.Where(s => quests.All(q => q.id != s.id)).OrderBy(_ => Random.Shared.Next()).FirstOrDefault();
                if (index < 0 || fresh == null)
                {
                    return Error(400, "quest cannot be changed");
                }
                quests[index] = Store.NewQuest(fresh, p.QuestDay.AddDays(1));
                quests[index].changeable = false;
                return Json(quests[index]);
            });
            Post(app, "/quest/daily/take", (r, body) =>
            {
                var p = Store.Get(Str(body, "playerId"));
                var quest = Store.Quests(p).FirstOrDefault(q => q.id == Str(body, "questId"));
                if (quest == null || quest.status != "Complete")
                {
                    return Error(400, "quest reward cannot be taken");
                }
                quest.status = "RewardTaken";
                Store.PayQuestReward(p, quest.rewardType, quest.rewardAmount);
                var weekly = p.Weekly;
                weekly.currentAmount = Math.Min(weekly.goalAmount, weekly.currentAmount + quest.value);
                if (weekly.currentAmount >= weekly.goalAmount && weekly.status == "InProgress")
                {
                    weekly.status = "RewardTaken";
                    Store.PayQuestReward(p, weekly.rewardType, weekly.rewardAmount);
                }
                return Json(weekly);
            });
            Post(app, "/quest/daily/approve", (r, body) =>
            {
                var p = Store.Get(Str(body, "playerId"));
                var quest = Store.Quests(p).FirstOrDefault(q => q.id == Str(body, "questId"));
                if (quest == null)
                {
                    return Error(404, "no such quest");
                }
                if (quest.clientTracked && quest.status == "InProgress")
                {
                    quest.currentAmount = quest.goalAmount;
                    quest.status = "Complete";
                }
                return Json(quest);
            });
        }
    }
}
