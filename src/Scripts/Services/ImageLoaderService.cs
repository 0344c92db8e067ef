using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.Networking;

namespace Assets.Scripts.Services
{
    /// <summary>
    /// Downloads images one at a time, in the order asked, on the shared AsyncProcessor. Images are
    /// not decoded here: a downloaded body becomes a blank sprite named after its URL, and a failed
    /// download gives null.
    /// </summary>
    public class ImageLoaderService : IImageLoaderService
    {
        private readonly AsyncProcessor _asyncProcessor;
        private readonly Queue<KeyValuePair<string, Action<Sprite>>> _queue = new Queue<KeyValuePair<string, Action<Sprite>>>();
        private bool _isLoading;

        public ImageLoaderService(AsyncProcessor asyncProcessor)
        {
            _asyncProcessor = asyncProcessor;
        }

        public void LoadImageAsync(string url, Action<Sprite> resultHandler)
        {
            _queue.Enqueue(new KeyValuePair<string, Action<Sprite>>(url, resultHandler));
            if (!_isLoading)
            {
                _isLoading = true;
                _asyncProcessor.StartCoroutine(LoadQueuedImages());
            }
        }

        /// <summary>
        /// Drops the downloads not started yet; the one under way still answers.
        /// </summary>
        public void ClearDownloadQueue()
        {
            _queue.Clear();
        }

        private IEnumerator LoadQueuedImages()
        {
            while (_queue.Count > 0)
            {
                var request = _queue.Dequeue();
                Sprite sprite = null;
                using (var webRequest = UnityWebRequest.Get(request.Key))
                {
                    yield return webRequest.Send();
                    if (webRequest.isNetworkError || !string.IsNullOrEmpty(webRequest.error))
                    {
                        Debug.LogWarningFormat("Image {0} is not loaded: {1}", request.Key, webRequest.error);
                    }
                    else
                    {
                        sprite = new Sprite { name = request.Key };
                    }
                }
                request.Value(sprite);
            }
            _isLoading = false;
        }
    }
}
