// Stand-in for the asset-bundle manager (no bundles exist here): loads hand out blank placeholder assets.
using System;
using UnityEngine;

namespace AssetBundles
{
    public class AssetBundleManager : MonoBehaviour
    {
        public enum LogMode
        {
            All,
            JustErrors
        }

        public static LogMode logMode { get; set; } = LogMode.All;

        public static string BaseDownloadingURL { get; set; } = string.Empty;

        public static AssetBundleLoadManifestOperation Initialize()
        {
            Log("Initialize: bundles from " + BaseDownloadingURL);
            return new AssetBundleLoadManifestOperation();
        }

        /// <summary>
        /// Unlike Unity's AssetBundle Manager, which loads the bundle first, this returns an
        /// already-done operation holding a blank asset named assetName.
        /// </summary>
        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
        {
            Log(string.Format("LoadAssetAsync: {0} from bundle {1} as {2}", assetName, assetBundleName, type.Name));
            return new AssetBundleLoadPlaceholderOperation(assetName, type);
        }

        private static void Log(string text)
        {
            if (logMode == LogMode.All)
            {
                Debug.Log("[AssetBundleManager] " + text);
            }
        }
    }
}
