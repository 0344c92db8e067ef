// Stand-in for the asset-bundle manager's asset load (no bundles exist here): done at once, giving a blank asset named after the one asked for.
using System;

namespace AssetBundles
{
    public class AssetBundleLoadPlaceholderOperation : AssetBundleLoadAssetOperation
    {
        private readonly UnityEngine.Object _asset;

        public AssetBundleLoadPlaceholderOperation(string assetName, Type type)
        {
            _asset = (UnityEngine.Object)Activator.CreateInstance(type, true);
            _asset.name = assetName;
        }

        public override bool Update()
        {
            return false;
        }

        public override bool IsDone()
        {
            return true;
        }

        public override T GetAsset<T>()
        {
            return _asset as T;
        }
    }
}
