// Stand-in for UnityEngine's PlayerPrefs (engine not available here): key/value settings kept in memory for the run.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public static bool HasKey(string key)
        {
            lock (_values)
            {
                return _values.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (_values)
            {
                _values.Remove(key);
            }
        }

        public static void DeleteAll()
        {
            lock (_values)
            {
                _values.Clear();
            }
        }

        /// <summary>
        /// Does nothing: values live only in memory for the run, whereas Unity's Save writes them
        /// to disk so they outlast the process.
        /// </summary>
        public static void Save()
        {
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            return Get(key) is string value ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Get(key) is int value ? value : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Get(key) is float value ? value : defaultValue;
        }

        private static void Set(string key, object value)
        {
            lock (_values)
            {
                _values[key] = value;
            }
        }

        private static object Get(string key)
        {
            lock (_values)
            {
                object value;
                return _values.TryGetValue(key, out value) ? value : null;
            }
        }
    }
}
