// Stand-in for I2 Localization's LocalizationManager (library not available here): reads terms from a plain CSV table.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace I2.Loc
{
    /// <summary>
    /// Looks terms up in a CSV table whose header is `Key,&lt;language codes...&gt;`. A missing
    /// translation falls back to English, then to the term itself.
    /// </summary>
    public static class LocalizationManager
    {
        private const string FallbackLanguage = "en";

        /// <summary>
        /// Terms are read from this CSV file on the first lookup, unlike I2 Localization, which
        /// reads them from its language source assets.
        /// </summary>
        private static string _tablePath = Path.Combine(AppContext.BaseDirectory, "Data", "Localization.csv");
        private static Dictionary<string, Dictionary<string, string>> _table;

        /// <summary>
        /// Setting this only stores the code, unlike I2 Localization, where a change of language
        /// also refreshes the localized objects.
        /// </summary>
        public static string CurrentLanguageCode { get; set; } = FallbackLanguage;

        /// <summary>
        /// Where the table is read from; setting it drops the table read before.
        /// </summary>
        public static string TablePath
        {
            get { return _tablePath; }
            set
            {
                _tablePath = value;
                _table = null;
            }
        }

        public static string GetTranslation(string term)
        {
            if (string.IsNullOrEmpty(term))
            {
                return term ?? string.Empty;
            }

            if (_table == null)
            {
                _table = ReadTable(_tablePath);
            }

            if (_table.TryGetValue(term, out var translations))
            {
                if (CurrentLanguageCode != null && translations.TryGetValue(CurrentLanguageCode, out var text) && text.Length > 0)
                {
                    return text;
                }
                if (translations.TryGetValue(FallbackLanguage, out text) && text.Length > 0)
                {
                    return text;
                }
            }
            return term;
        }

        private static Dictionary<string, Dictionary<string, string>> ReadTable(string path)
        {
            var table = new Dictionary<string, Dictionary<string, string>>();
            if (!File.Exists(path))
            {
                UnityEngine.Debug.LogWarning("LocalizationManager: no table at " + path);
                return table;
            }

            var rows = ParseCsv(File.ReadAllText(path));
            if (rows.Count == 0)
            {
                return table;
            }

            var header = rows[0];
            for (var i = 1; i < rows.Count; i++)
            {
                var row = rows[i];
                if (row.Count == 0 || string.IsNullOrEmpty(row[0]))
                {
                    continue;
                }
                var translations = new Dictionary<string, string>();
                for (var column = 1; column < header.Count && column < row.Count; column++)
                {
                    translations[header[column].Trim()] = row[column];
                }
                table[row[0]] = translations;
            }
            return table;
        }

        /// <summary>
        /// Splits CSV text into rows of fields. Quoted fields may hold commas, newlines and
        /// doubled quotes.
        /// </summary>
        private static List<List<string>> ParseCsv(string text)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var field = new StringBuilder();
            var inQuotes = false;
            var rowHasContent = false;

            for (var i = 0; i < text.Length; i++)
            {
                var c = text[i];
                if (inQuotes)
                {
                    if (c == '"')
                    {
                        if (i + 1 < text.Length && text[i + 1] == '"')
                        {
                            field.Append('"');
                            i++;
                        }
                        else
                        {
                            inQuotes = false;
                        }
                    }
                    else
                    {
                        field.Append(c);
                    }
                    continue;
                }

                switch (c)
                {
                    case '"':
                        inQuotes = true;
                        rowHasContent = true;
                        break;
                    case ',':
                        row.Add(field.ToString());
                        field.Clear();
                        rowHasContent = true;
                        break;
                    case '\r':
                        break;
                    case '\n':
                        if (rowHasContent || field.Length > 0)
                        {
                            row.Add(field.ToString());
                            rows.Add(row);
                        }
                        row = new List<string>();
                        field.Clear();
                        rowHasContent = false;
                        break;
                    default:
                        field.Append(c);
                        rowHasContent = true;
                        break;
                }
            }

            if (rowHasContent || field.Length > 0)
            {
                row.Add(field.ToString());
                rows.Add(row);
            }
            return rows;
        }
    }
}
