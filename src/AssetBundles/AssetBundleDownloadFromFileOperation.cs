/*
 * Loads an asset bundle from a local file path, starting the asynchronous load as soon as the
 * operation is constructed. Once downloadIsDone reports the request finished, FinishDownload sets
 * either an error naming the bundle or a LoadedAssetBundle, and GetSourceURL returns the path.
 */
using System;
using UnityEngine;

namespace AssetBundles
{
    public class AssetBundleDownloadFromFileOperation : AssetBundleDownloadOperation
    {
        AssetBundleCreateRequest _request;
        string _path;

        public AssetBundleDownloadFromFileOperation(string assetBundleName, string path) : base(assetBundleName)
        {
            _path = path;
            _request = AssetBundle.LoadFromFileAsync(path);
        }

        protected override bool downloadIsDone
        {
            get { return _request != null && _request.isDone; }
        }

        protected override void FinishDownload()
        {
            if (_request.assetBundle == null)
            {
                error = String.Format ("{0} is not a valid asset bundle.", assetBundleName);
            }
            else 
            {
                assetBundle = new LoadedAssetBundle(_request.assetBundle);
            }

            // Dropping the request makes downloadIsDone false from then on, since it needs a
            // non-null request.
            _request = null;
        }

        public override string GetSourceURL()
        {
            return _path;
        }
    }
}
