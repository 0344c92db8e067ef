/*
 * String-keyed in-memory cache with optional expiry, permanent entries and named regions. Set
 * never replaces an existing key. When the cache is full, Set calls Trim to drop expired entries
 * and then the oldest non-permanent one. TryGet removes an entry lazily when it finds it expired,
 * and Clear and Trim can be limited to one region.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Utils
{
    public class MemoryCache<T>
    {
        private readonly int _maxSize;
        private readonly Dictionary<string, CacheEntry> _data = new Dictionary<string, CacheEntry>();

        public MemoryCache(int maxSize)
        {
            _maxSize = maxSize;
        }

        public bool TryGet(string key, out T item)
        {
            item = default(T);
            if (!_data.ContainsKey(key))
            {
                return false;
            }

            var cacheEntry = _data[key];
            // An entry with a null ExpirationDate never expires, because a lifted comparison with
            // null is false.
            if (cacheEntry.ExpirationDate < DateTime.Now)
            {
                _data.Remove(@key);
                return false;
            }
            item = cacheEntry.Item;
            return true;
        }
        
        public bool Set(string key, T item, bool permanent = false, DateTime? expirationDate = null, string region = null)
        {
            // An existing key is kept as it is; to replace its value, clear it or let it expire
            // first.
            if (_data.ContainsKey(key))
            {
                return false;
            }
            
            if (_data.Count >= _maxSize)
            {
                // Trim removes all expired entries plus at most one non-permanent entry. Example:
                // with maxSize 3 and three permanent, unexpired entries, nothing is removed and
                // Set returns false below.
                Trim(_maxSize);
            }

            if (_data.Count < _maxSize)
            {
                _data.Add(key, new CacheEntry
                {
                    Item = item,
                    DateCreated = DateTime.Now,
                    ExpirationDate = expirationDate,
                    Permanent = permanent,
                    Region = region
                });
                return true;
            }

            return false;
        }
        
        public void Clear(string region = null)
        {
            // ToList collects the keys first, because removing from a dictionary while enumerating
            // it throws.
            var allKeys = _data
                .Where(ce => region == null || ce.Value.Region == region)
                .Select(ce => ce.Key)
                .ToList();
            foreach (var key in allKeys)
            {
                _data.Remove(key);
            }
        }

        public void Trim(int size, string region = null)
        {
            var now = DateTime.Now;
            var expiredKeys = _data
                .Where(ce => ce.Value.ExpirationDate < now && (region == null || ce.Value.Region == region))
                .Select(ce => ce.Key)
                .ToList();
            foreach (var key in expiredKeys)
            {
                _data.Remove(key);
            }

            if (_data.Count < size)
            {
                return;
            }

            // Reached only while the count is still at or above size. It evicts the single
            // earliest-created non-permanent entry in the region, or nothing if all of them are
            // permanent.
            string key2Remove = _data
                .Where(ce => !ce.Value.Permanent && (region == null || ce.Value.Region == region))
                .OrderBy(ce => ce.Value.DateCreated)
                .Select(ce => ce.Key)
                .FirstOrDefault();
            if (key2Remove != null)
            {
                _data.Remove(key2Remove);
            }
        }

        /// <summary>
        /// Per-key record. A null Region matches only a Clear or Trim called without a region
        /// filter.
        /// </summary>
        private class CacheEntry
        {
            public T Item { get; set; }
            public DateTime DateCreated { get; set; }
            public DateTime? ExpirationDate { get; set; }
            public bool Permanent { get; set; }
            public string Region { get; set; }
        }
    }
}
