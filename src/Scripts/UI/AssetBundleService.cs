/*
 * Loads sprites from asset bundles in the streaming-assets folder, running each load as a
 * coroutine on the injected AsyncProcessor. The constructor sets up the bundle manager once and
 * keeps the manifest load operation. Every sprite load first waits on that same operation, so
 * loads requested before the manifest is ready queue behind it. Results reach the caller through a
 * callback, or are written straight into an Image's sprite.
 */
using Assets.Scripts.Utils;
using AssetBundles;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class AssetBundleService
    {
        /// <summary>
        /// Shared by every load; yielding it first ensures no asset request is made before the
        /// manifest has loaded.
        /// </summary>
        private AssetBundleLoadManifestOperation _manifest;
        private AsyncProcessor _asyncProcessor;

        public AssetBundleService(AsyncProcessor asyncProcessor)
        {
            _asyncProcessor = asyncProcessor;
            Initialize();
        }

        private void Initialize()
        {
            AssetBundleManager.logMode = AssetBundleManager.LogMode.JustErrors;
            AssetBundleManager.BaseDownloadingURL = Application.streamingAssetsPath;
            _manifest = AssetBundleManager.Initialize();
        }

        public void LoadSpriteToImage(Image image, string bundleName, string spriteName)
        {
            _asyncProcessor.StartCoroutine(LoadSpriteToImageAsync(image, bundleName, spriteName));
        }

        private IEnumerator LoadSpriteToImageAsync(Image image, string bundleName, string spriteName)
        {
            // The lambda assigns image.sprite even when the loaded sprite is null.
            return LoadSpriteAsync(bundleName, spriteName, (sprite) => image.sprite = sprite);
        }

        public void LoadSprite(string bundleName, string spriteName, Action<Sprite> onCompleted)
        {
            _asyncProcessor.StartCoroutine(LoadSpriteAsync(bundleName, spriteName, onCompleted));
        }

        private IEnumerator LoadSpriteAsync(string bundleName, string spriteName, Action<Sprite> onCompleted)
        {
            yield return _manifest;
            var request = AssetBundleManager.LoadAssetAsync(bundleName, spriteName, typeof(Sprite));
            // A null request ends the coroutine without calling onCompleted.
            if (request == null)
            {
                Debug.LogWarning("LoadSpriteToImage: failed to create request");
                yield break;
            }

            yield return _asyncProcessor.StartCoroutine(request);

            var sprite = request.GetAsset<Sprite>();
            // A missing sprite is only logged; onCompleted still runs with null, so callbacks must
            // accept null.
            if (sprite == null)
            {
                Debug.LogWarningFormat("LoadSpriteToImage: asset {0} not found in bundle {1}", spriteName, bundleName);
            }

            onCompleted?.Invoke(sprite);
        }


    }
}
