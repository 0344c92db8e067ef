// Stand-in for UnityEngine's AssetBundle (engine not available here): loading from a file gives a blank placeholder bundle.
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, loading reads no file; the request finishes at once with a blank bundle.
    /// </summary>
    public class AssetBundle : Object
    {
        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            AssetBundle bundle = new AssetBundle();
            bundle.name = System.IO.Path.GetFileName(path);
            return new AssetBundleCreateRequest(bundle);
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            Destroyed = true;
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        private readonly AssetBundle _assetBundle;

        internal AssetBundleCreateRequest(AssetBundle assetBundle)
        {
            _assetBundle = assetBundle;
            SetDone();
        }

        public AssetBundle assetBundle
        {
            get { return _assetBundle; }
        }
    }
}
