using UnityEngine;

/// <summary>
/// The name AssetBundleLoadManifestOperation publishes the manifest under. It is the one manifest
/// that WwwLoaderManifestManager holds and every loader reads.
/// </summary>
public class AssetBundleManager
{
    public static AssetBundleManifest AssetBundleManifestObject
    {
        get { return WwwLoaderManifestManager.AssetBundleManifestObject; }
        set { WwwLoaderManifestManager.AssetBundleManifestObject = value; }
    }
}
