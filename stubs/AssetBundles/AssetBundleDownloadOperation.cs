// Stand-in for the asset-bundle manager's download operation base (manager not available here): finishes once its download is done.
namespace AssetBundles
{
    public abstract class AssetBundleDownloadOperation : AssetBundleLoadOperation
    {
        private bool _done;

        protected AssetBundleDownloadOperation(string assetBundleName)
        {
            this.assetBundleName = assetBundleName;
        }

        public string assetBundleName { get; private set; }

        public LoadedAssetBundle assetBundle { get; protected set; }

        public string error { get; protected set; }

        protected abstract bool downloadIsDone { get; }

        protected abstract void FinishDownload();

        public abstract string GetSourceURL();

        public override bool Update()
        {
            if (!_done && downloadIsDone)
            {
                FinishDownload();
                _done = true;
            }
            return !_done;
        }

        public override bool IsDone()
        {
            return _done;
        }
    }
}
