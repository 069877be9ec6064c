// Stand-in for UnityEngine's AssetBundleRequest (the Unity engine is not rebuilt here).
// The asset is read at once, so the request is already done when it is made.
namespace UnityEngine
{
    public class AssetBundleRequest : AsyncOperation
    {
        private readonly Object loadedAsset;

        internal AssetBundleRequest(Object asset)
        {
            loadedAsset = asset;
            Complete();
        }

        public Object asset
        {
            get { return loadedAsset; }
        }
    }
}
