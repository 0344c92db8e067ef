/*
 * Looks up a URL in an in-memory dictionary and answers from it while the entry is live; otherwise
 * it asks IImageLoaderService for the image and, when caching is asked for and a sprite arrives,
 * stores it before passing it on. In both paths the callback gets the sprite together with its
 * URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Services
{
    /// <summary>
    /// Gives avatar sprites by URL, downloaded through IImageLoaderService. With cache set a loaded
    /// sprite is kept for its duration (for the run when none is given); ClearCache drops the
    /// entries of a tag, or all of them without one, except permanent entries.
    /// </summary>
    public class AvatarImageService : IAvatarImageService
    {
        private readonly IImageLoaderService _imageLoaderService;
        private readonly Dictionary<string, CacheEntry> _cache = new Dictionary<string, CacheEntry>();

        public AvatarImageService(IImageLoaderService imageLoaderService)
        {
            _imageLoaderService = imageLoaderService;
        }

        public void GetImageAsync(string url, Action<Sprite, string> callback, bool cache, bool permanent = false, string tag = null, TimeSpan? duration = null)
        {
            CacheEntry entry;
            // A hit answers at once, inside this call, while a miss answers later from the
            // loader's callback. On a hit, the cache, permanent and tag arguments of this call are
            // ignored.
            if (_cache.TryGetValue(url, out entry))
            {
                if (entry.ExpirationTime == null || entry.ExpirationTime > DateTime.UtcNow)
                {
                    callback(entry.Sprite, url);
                    return;
                }
                // An expired entry is dropped, even a permanent one, and the image is loaded
                // again.
                _cache.Remove(url);
            }

            _imageLoaderService.LoadImageAsync(url, sprite =>
            {
                // A null sprite from a failed download is never stored, so the next request tries
                // the download again.
                if (cache && sprite != null)
                {
                    // Expiry counts from when the download finishes. With a duration of 10
                    // minutes, ExpirationTime is ten minutes after the answer arrives.
                    _cache[url] = new CacheEntry
                    {
                        Sprite = sprite,
                        Permanent = permanent,
                        Tag = tag,
                        ExpirationTime = duration.HasValue ? DateTime.UtcNow + duration.Value : (DateTime?)null
                    };
                }
                callback(sprite, url);
            });
        }

        public void ClearDownloadQueue()
        {
            _imageLoaderService.ClearDownloadQueue();
        }

        public void ClearCache(string tag = null)
        {
            // The keys are copied with ToList before removing, because a Dictionary cannot change
            // while it is enumerated. ClearCache() with no tag still keeps permanent entries.
            foreach (var url in _cache.Where(e => !e.Value.Permanent && (tag == null || e.Value.Tag == tag)).Select(e => e.Key).ToList())
            {
                _cache.Remove(url);
            }
        }

        private class CacheEntry
        {
            public Sprite Sprite;
            public bool Permanent;
            public string Tag;
            public DateTime? ExpirationTime;
        }
    }
}
