// Stand-in for the asset-bundle manager's manifest load (no bundles or manifest exist here): done at once, with no manifest.
namespace AssetBundles
{
    public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperation
    {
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
            return null;
        }
    }
}
