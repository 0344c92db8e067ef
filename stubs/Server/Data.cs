// Stand-in for the game's server (not available here): its data: the seed (Data/seed.json), word lists, letter scores, Wiktionary definitions.
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Quests.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace GameServer
{
    /// <summary>
    /// Load must run first: it reads seed.json and definitions.json from ownDir and
    /// letter-scores.json from gameDataDir, then loads every language that has a letter table.
    /// Words caches, per language, the comma-separated dictionary as upper-case words of three or
    /// more letters, together with the round words: definition pages whose upper-cased title is in
    /// that dictionary. RandomRoundWord and WordsFrom go through Words, so either fills the cache
    /// on first use. Fits gives each letter of the word its own unused letter, Score counts letters
    /// missing from the table as 0, and Lang falls back to en.
    /// </summary>
    public class Timing
    {
        public int PreRoundTime { get; set; }
        public int ResultScreenTimeout { get; set; }
        public int ClientRevengeTimeout { get; set; }
        public int ServerRevengeTimeout { get; set; }
        public int BonusTimeSec { get; set; }
        public int AddTimeSec { get; set; }
        public double BotFillDelaySec { get; set; }
        public double StartDelaySec { get; set; }
        public int WaitOtherTimeoutSec { get; set; }
        public int PingIntervalSec { get; set; }
        public double PlayoffStageDelaySec { get; set; }
        public double BotWordMinSec { get; set; }
        public double BotWordMaxSec { get; set; }
    }

    public class NewPlayerSeed
    {
        public int Soft { get; set; }
        public int Hard { get; set; }
        public Dictionary<PowerUp, int> PowerUps { get; set; }
        public string[] Tiles { get; set; }
        public string ActiveTile { get; set; }
    }

    public class BotSeed
    {
        public string Id { get; set; }
        public string Nickname { get; set; }
        public int IntelligenceTotal { get; set; }
        public int SoftTotalWin { get; set; }
        public int TotalWins { get; set; }
    }

    public class Seed
    {
        public Timing Timing { get; set; }
        public NewPlayerSeed NewPlayer { get; set; }
        public int RoomCodeLength { get; set; }
        public string RoomCodeDigits { get; set; }
        public int HourlyBonusIntervalSec { get; set; }
        public ConsumableResource HourlyBonus { get; set; }
        public int VideoCooldownSec { get; set; }
        public int VideoImpressionCap { get; set; }
        public ConsumableResource VideoBonus { get; set; }
        public int LevelExpStep { get; set; }
        public int LevelUpCoins { get; set; }
        public int LevelUpGems { get; set; }
        public int WinExp { get; set; }
        public int PlayExp { get; set; }
        public MaintenanceInfoDto Maintenance { get; set; }
        public List<ArenaResourceDto> Arenas { get; set; }
        public List<TileResourceDto> Tiles { get; set; }
        public List<ConsumableResource> ShopItems { get; set; }
        public List<SpecialOfferItemInfo> SpecialOffers { get; set; }
        public List<RewardedActionEntry> RewardedActions { get; set; }
        public List<AchievementInfo> Achievements { get; set; }
        public List<DailyQuestEntry> DailyQuests { get; set; }
        public DailyQuestEntry WeeklyQuest { get; set; }
        public List<ChatMessageDescription> Chat { get; set; }
        public List<BotSeed> Bots { get; set; }
    }

    public static class Data
    {
        public static Seed Seed;
        public static Dictionary<string, Dictionary<char, int>> LetterScores;
        public static Dictionary<string, Dictionary<string, string>> Definitions;

        private static string _ownDir;
        private static string _dictionaryDir;
        private static readonly Dictionary<string, HashSet<string>> _words = new Dictionary<string, HashSet<string>>();
        private static readonly Dictionary<string, string[]> _roundWords = new Dictionary<string, string[]>();

        public static void Load(string ownDir, string gameDataDir)
        {
            _ownDir = ownDir;
            _dictionaryDir = Path.Combine(gameDataDir, "dictionaries");
            Seed = Read<Seed>("seed.json");
            // The client scores with the same src/Data/letter-scores.json.
            LetterScores = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<char, int>>>(
                File.ReadAllText(Path.Combine(gameDataDir, "letter-scores.json")));
            Definitions = Read<Dictionary<string, Dictionary<string, string>>>("definitions.json");
            Program.Log($"data: own {ownDir}, game data {gameDataDir}");
            foreach (var lang in LetterScores.Keys)
            {
                Words(lang);
            }
        }

        private static T Read<T>(string name)
        {
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(Path.Combine(_ownDir, name)));
        }

        public static string Lang(string locale)
        {
            var lang = (locale ?? "en").ToLowerInvariant();
            return LetterScores.ContainsKey(lang) ? lang : "en";
        }

        // The game's dictionary src/Data/dictionaries/{lang}.txt (one line, upper case, comma-separated).
        // Round words: the language's pages in Data/definitions.json that are in the dictionary.
        public static HashSet<string> Words(string lang)
        {
            if (_words.TryGetValue(lang, out var words))
            {
                return words;
            }
            var path = Path.Combine(_dictionaryDir, lang + ".txt");
            words = new HashSet<string>(File.ReadAllText(path)
                .Split(',', StringSplitOptions.RemoveEmptyEntries)
                .Select(w => w.Trim().ToUpperInvariant())
                .Where(w => w.Length >= 3), StringComparer.Ordinal);
            var pages = Definitions.TryGetValue(lang, out var found) ? found.Keys : Enumerable.Empty<string>();
            var round = pages.Select(t => t.ToUpperInvariant()).Where(words.Contains).ToArray();
            _words[lang] = words;
            _roundWords[lang] = round;
            Program.Log($"dictionary {lang}: {words.Count} words, {round.Length} round words, from {path}");
            return words;
        }

        public static string RandomRoundWord(string lang)
        {
            Words(lang);
            var round = _roundWords[lang];
            return round[Random.Shared.Next(round.Length)];
        }

        // Dictionary words of 3+ letters that can be laid from the letters given.
        public static List<string> WordsFrom(string lang, string letters)
        {
            return Words(lang).Where(w => w.Length <= letters.Length && Fits(w, letters)).ToList();
        }

        public static bool Fits(string word, string letters)
        {
            Span<bool> used = stackalloc bool[letters.Length];
            foreach (var c in word)
            {
                var i = 0;
                while (i < letters.Length && (used[i] || letters[i] != c))
                {
                    i++;
                }
                if (i == letters.Length)
                {
                    return false;
                }
                used[i] = true;
            }
            return true;
        }

        public static int Score(string lang, string word)
        {
            var table = LetterScores[lang];
            return word.Sum(c => table.TryGetValue(c, out var s) ? s : 0);
        }

        // A common letter (score 1) of the language as the round's bonus letter.
        public static char RandomBonusChar(string lang)
        {
            var letters = LetterScores[lang].Where(p => p.Value <= 1).Select(p => p.Key).ToArray();
            return letters[Random.Shared.Next(letters.Length)];
        }
    }
}
