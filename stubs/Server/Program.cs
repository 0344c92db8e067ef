// Stand-in for the game's server (not available here): web API, game websocket, Wiktionary queries and remote log, in memory.
// Start: dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080 [--data src/Data]
using Assets.Scripts.Domain;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace GameServer
{
    public static class Program
    {
        private static readonly byte[] _avatar = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        public static void Log(string text)
        {
            Console.WriteLine($"{DateTime.UtcNow:HH:mm:ss.fff} {text}");
        }

        public static void Main(string[] args)
        {
            JsonConvert.DefaultSettings = () => new JsonSerializerSettings { ContractResolver = new WireContractResolver() };
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            var app = builder.Build();
            Data.Load(Path.Combine(AppContext.BaseDirectory, "Data"), builder.Configuration["data"] ?? FindGameData());
            Store.AddBots();

            app.UseWebSockets();
            app.Use(async (context, next) =>
            {
                Store.BaseUrl = $"{context.Request.Scheme}://{context.Request.Host}";
                await next();
            });
            app.UseRouting();
            app.Map("/game-server.example/gwm", GameSocket.Handle);
            app.Map("/edge-server.example/gwm", GameSocket.Handle);
            WebApi.Map(app);
            app.MapGet("/{lang}.wiktionary.org/w/api.php", (string lang, HttpRequest request) => Wiktionary(lang, request));
            app.MapPost("/logs-01.loggly.com/inputs/{**rest}", async (HttpRequest request) =>
            {
                var form = request.HasFormContentType ? await request.ReadFormAsync() : null;
                Log($"remote log {request.Path}: {(form == null ? "" : string.Join(" | ", form.Select(f => $"{f.Key}={f.Value}")))}");
                return Results.Text("ok");
            });
            app.MapGet("/avatar/{name}", () => Results.Bytes(_avatar, "image/png"));
            app.MapPost("/admin/maintenance", async (HttpRequest request) =>
            {
                var body = await WebApi.Body(request);
                lock (Store.Lock)
                {
                    var maintenance = Data.Seed.Maintenance;
                    maintenance.Version = WebApi.Str(body, "Version") ?? maintenance.Version;
                    if (body.GetValue("StartInSec", StringComparison.OrdinalIgnoreCase) is JToken seconds)
                    {
                        maintenance.MaintenanceStart = DateTime.UtcNow.AddSeconds((double)seconds);
                    }
                    if (body.GetValue("MaintenanceStart", StringComparison.OrdinalIgnoreCase) is JToken start)
                    {
                        maintenance.MaintenanceStart = start.Type == JTokenType.Null ? null : start.ToObject<DateTime>().ToUniversalTime();
                    }
                    Log($"maintenance now {maintenance.Version} {maintenance.MaintenanceStart:O}");
                    return WebApi.Json(maintenance);
                }
            });
            app.MapPost("/admin/profile", async (HttpRequest request) =>
            {
                var body = await WebApi.Body(request);
                lock (Store.Lock)
                {
                    Store.Tester = (bool?)body.GetValue("Tester", StringComparison.OrdinalIgnoreCase) ?? Store.Tester;
                    Store.LogEnabled = (bool?)body.GetValue("LogEnabled", StringComparison.OrdinalIgnoreCase) ?? Store.LogEnabled;
                    Log($"profiles now Tester={Store.Tester} LogEnabled={Store.LogEnabled}");
                    return WebApi.Json(new { Store.Tester, Store.LogEnabled });
                }
            });
            // Experience for a player, as games would give it (LevelExpStep takes a new player to level 2).
            app.MapPost("/admin/exp", async (HttpRequest request) =>
            {
                var body = await WebApi.Body(request);
                lock (Store.Lock)
                {
                    var p = Store.Get(WebApi.Str(body, "PlayerId"));
                    Store.AddExp(p, (int)body.GetValue("Exp", StringComparison.OrdinalIgnoreCase));
                    Log($"player {p.Id} now level {p.Level}");
                    return WebApi.Json(Store.Profile(p));
                }
            });
            // A player's daily quests for today, by their seed ids, in the cards' order (instead of the day's draw).
            app.MapPost("/admin/quests", async (HttpRequest request) =>
            {
                var body = await WebApi.Body(request);
                lock (Store.Lock)
                {
                    var p = Store.Get(WebApi.Str(body, "PlayerId"));
                    Store.Quests(p);
                    p.Daily = body.GetValue("Daily", StringComparison.OrdinalIgnoreCase)
                        .Select(id => Store.NewQuest(Data.Seed.DailyQuests.First(q => q.id == (string)id), p.QuestDay.AddDays(1))).ToList();
                    Log($"player {p.Id} now has quests {string.Join(", ", p.Daily.Select(q => q.id))}");
                    return WebApi.Json(p.Daily);
                }
            });
            // A player's nickname ("" answers the next profile without one, as the client's name dialog expects).
            app.MapPost("/admin/nickname", async (HttpRequest request) =>
            {
                var body = await WebApi.Body(request);
                lock (Store.Lock)
                {
                    var p = Store.Get(WebApi.Str(body, "PlayerId"));
                    p.Nickname = WebApi.Str(body, "NickName");
                    Log($"player {p.Id} now named '{p.Nickname}'");
                    return WebApi.Json(Store.Profile(p));
                }
            });
            app.Run();
        }

        // src/Data of the repository this program sits in (found upwards from here), for the game's dictionaries.
        private static string FindGameData()
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    if (File.Exists(Path.Combine(dir.FullName, "Game.sln")))
                    {
                        return Path.Combine(dir.FullName, "src", "Data");
                    }
                }
            }
            return null;
        }

        // The MediaWiki query forms the game's Wiktionary client sends, answered from Data/definitions.json.
        private static IResult Wiktionary(string lang, HttpRequest request)
        {
            var pages = Data.Definitions.TryGetValue(lang, out var found) ? found.Keys.ToList() : new System.Collections.Generic.List<string>();
            // Page ids are positions in this list plus one, so they differ from the page ids the
            // real site gives.
            int Id(string title) => pages.IndexOf(title) + 1;
            // Titles match here whatever their case; Wiktionary page titles are case-sensitive, so
            // a word in other case would come back missing there.
            string Find(string word) => pages.FirstOrDefault(t => string.Equals(t, word, StringComparison.OrdinalIgnoreCase));
            if (request.Query["list"] == "prefixsearch")
            {
                var word = ((string)request.Query["pssearch"] ?? "").ToLowerInvariant();
                // Every title that starts with the word is returned, with no cap; MediaWiki's
                // prefixsearch returns 10 results unless pslimit asks for more.
                var titles = pages.Where(t => t.StartsWith(word, StringComparison.OrdinalIgnoreCase));
                return WebApi.Json(new { batchcomplete = true, query = new { prefixsearch = titles.Select(t => new { ns = 0, title = t, pageid = Id(t) }) } });
            }
            if (request.Query["list"] == "search")
            {
                var word = ((string)request.Query["srsearch"] ?? "").Replace("intitle:", "");
                // This is a plain case-insensitive substring test on titles with "intitle:"
                // removed, and all hits are returned; MediaWiki's list=search runs the site's
                // search engine and returns 10 results unless srlimit says otherwise.
                var titles = pages.Where(t => t.Contains(word, StringComparison.OrdinalIgnoreCase)).ToList();
                // Here wordcount is the character length of the stored text, not the word count of
                // the page that MediaWiki reports.
                return WebApi.Json(new
                {
                    batchcomplete = true,
                    query = new
                    {
                        searchinfo = new { totalhits = titles.Count },
                        search = titles.Select(t => new { ns = 0, title = t, pageid = Id(t), wordcount = found[t].Length })
                    }
                });
            }
            var title = Find((string)request.Query["titles"] ?? "");
            if (title == null)
            {
                return WebApi.Json(new { batchcomplete = true, query = new { pages = new[] { new { ns = 0, title = (string)request.Query["titles"], missing = true } } } });
            }
            if (request.Query["prop"] == "extracts")
            {
                return WebApi.Json(new { batchcomplete = true, query = new { pages = new[] { new { pageid = Id(title), ns = 0, title, extract = found[title] } } } });
            }
            var revision = new { contentformat = "text/x-wiki", contentmodel = "wikitext", content = found[title] };
            return WebApi.Json(new { batchcomplete = true, query = new { pages = new[] { new { pageid = Id(title), ns = 0, title, revisions = new[] { revision } } } } });
        }
    }

    // Writes the game's DTOs as the client reads them back: their settable members, not their computed getters
    // (IsGuest, Price, TimeToBonus, NonZeroAmount...).
    public class WireContractResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            property.Ignored |= !property.Writable && member.DeclaringType.Assembly == typeof(UserInfo).Assembly;
            return property;
        }
    }
}
