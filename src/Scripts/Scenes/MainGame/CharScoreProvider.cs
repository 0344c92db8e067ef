using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Assets.Scripts.Scenes.MainGame
{
    /// <summary>
    /// Letter scores per dictionary language from Data/letter-scores.json, the table the game server scores words
    /// with: {"en": {"A": 1, …}, "ru": {…}, …}. An unknown language counts as English, an unknown letter as 0.
    /// </summary>
    public class CharScoreProvider : ICharScoreProvider
    {
        private const string DefaultLanguage = "en";

        private readonly Dictionary<string, Dictionary<char, int>> _scores;

        public CharScoreProvider()
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Data", "letter-scores.json");
            _scores = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<char, int>>>(File.ReadAllText(path));
        }

        public int GetScore(string locale, char letter)
        {
            Dictionary<char, int> table;
            if (locale == null || !_scores.TryGetValue(locale.ToLowerInvariant(), out table))
            {
                table = _scores[DefaultLanguage];
            }
            int score;
            return table.TryGetValue(char.ToUpperInvariant(letter), out score) ? score : 0;
        }
    }
}
