/*
 * Stores a value with an expiration date as JSON in Unity PlayerPrefs. The keyless overloads use
 * the key passed to the constructor and return false when none was given, while the keyed
 * overloads work with any key. Serialization and deserialization errors are logged and reported as
 * false, never thrown.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.Utils
{
    public class PlayerPrefsCachedData<T>
    {
        private string _playerPrefsKey;

        public PlayerPrefsCachedData()
        {
        }

        public PlayerPrefsCachedData(string playerPrefsKey)
        {
            _playerPrefsKey = playerPrefsKey;
        }

        public bool TryGet(out CachedDataEntry<T> data)
        {
            if (string.IsNullOrEmpty(_playerPrefsKey))
            {
                data = null;
                return false;
            }
            return TryGet(_playerPrefsKey, out data);
        }

        public bool TryGet(string playerPrefsKey, out CachedDataEntry<T> data)
        {
            // A missing key and an empty stored string both return false.
            string dataJson = PlayerPrefs.GetString(playerPrefsKey, null);
            if (string.IsNullOrEmpty(dataJson))
            {
                data = null;
                return false;
            }

            try
            {
                // ExpirationDate is only deserialized here and never compared with the current
                // time, so callers must check expiry themselves.
                data = JsonConvert.DeserializeObject<CachedDataEntry<T>>(dataJson);
                return true;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                data = null;
                return false;
            }
        }

        public bool Set(CachedDataEntry<T> data)
        {
            if (string.IsNullOrEmpty(_playerPrefsKey))
            {
                return false;
            }
            return Set(_playerPrefsKey, data);
        }

        public bool Set(string playerPrefsKey, CachedDataEntry<T> data)
        {
            try
            {
                var dataJson = JsonConvert.SerializeObject(data);
                PlayerPrefs.SetString(playerPrefsKey, dataJson);
                return true;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
        }
    }

    public class CachedDataEntry<T>
    {
        public T Data { get; set; }
        public DateTime ExpirationDate { get; set; }
    }
}
