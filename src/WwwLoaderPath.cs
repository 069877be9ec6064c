/*
 * Describes one bundle to download: its name, a server URL built from BaseDownloadingURL, and its
 * hash from the server manifest, which must already be loaded.
 */
using UnityEngine;

public class WwwLoaderPath
{
    public string assetName;
    public string path;
    public Hash128 assetHash;
    public WwwLoaderTypeEnum loaderTypeEnum;
    public WwwLoaderPath(string name)
    {
        assetName = name;
        path = WwwLoaderManifestManager.BaseDownloadingURL + name;
        assetHash = WwwLoaderManifestManager.AssetBundleManifestObject.GetAssetBundleHash(assetName);
    }
}
