/*
 * Loads avatar sprites asynchronously into a callback receiving a sprite and a string. It offers
 * caching options, an optional tag and duration, and clearing of the queue and cache.
 */
using JetBrains.Annotations;
using System;
using UnityEngine;

namespace Assets.Scripts.Services
{
    public interface IAvatarImageService
    {
        void GetImageAsync([NotNull]string url, [NotNull]Action<Sprite, string> callback, bool cache, bool permanent = false, string tag = null, TimeSpan? duration = null);
        void ClearDownloadQueue();
        void ClearCache(string tag = null);
    }
}
