/*
 * Loads a sprite from a URL asynchronously into a callback, and can clear pending downloads.
 */
using JetBrains.Annotations;
using System;
using UnityEngine;

namespace Assets.Scripts.Services
{
    public interface IImageLoaderService
    {
        void LoadImageAsync([NotNull]string url, [NotNull]Action<Sprite> resultHandler);

        void ClearDownloadQueue();
    }
}
