/*
 * Fixed-capacity dictionary cache that evicts the least-requested entry when full. Add and
 * GetValue keep a per-key request count alongside the values, and Remove drops both together.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts
{
    public class SizedCache<TKey, TValue>
    {
        private readonly Dictionary<TKey, TValue> _cache;
        private readonly int _size;
        private readonly Dictionary<TKey, int> _requestCounts = new Dictionary<TKey, int>();

        public SizedCache(int size)
        {
            if (size <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(size), "Size should >= 1");
            }

            _size = size;
            _cache = new Dictionary<TKey, TValue>(_size);
        }

        /// <summary>
        /// Sorts every count on each call. Among tied counts, the winner depends on the
        /// dictionary's enumeration order.
        /// </summary>
        private TKey GetInfrequent()
        {
            return _requestCounts.OrderBy(kv => kv.Value).First().Key;
        }

        public void Add(TKey key, TValue value)
        {
            // Example: with size 2 holding A at 3 requests and B at 0, adding C evicts B and then
            // stores C with a count of zero.
            if (_cache.Count == _size)
            {
                Remove(GetInfrequent());
            }
            _cache.Add(key, value);
            _requestCounts[key] = 0;
        }

        public TValue GetValue(TKey key)
        {
            if (!_cache.ContainsKey(key))
            {
                // A miss returns default(TValue) and leaves the counts unchanged.
                return default(TValue);
            }

            _requestCounts[key] += 1;
            return _cache[key];
        }

        public void Remove(TKey key)
        {
            _cache.Remove(key);
            _requestCounts.Remove(key);
        }
    }
}
