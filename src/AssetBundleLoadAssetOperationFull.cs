using UnityEngine;

/// <summary>
/// Loads one asset from a bundle held by WwwDataManager: waits until the bundle is there, then
/// loads the asset asynchronously, and is done when that request is done.
/// </summary>
public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
{
    protected string m_AssetBundleName;
    protected string m_AssetName;
    protected System.Type m_Type;
    protected AssetBundleRequest m_Request = null;

    public AssetBundleLoadAssetOperationFull(string bundleName, string assetName, System.Type type)
    {
        m_AssetBundleName = bundleName;
        m_AssetName = assetName;
        m_Type = type;
    }

    /// <summary>
    /// Returns null until the request is done, or when the asset is not a T.
    /// </summary>
    public override T GetAsset<T>()
    {
        if (m_Request != null && m_Request.isDone)
            return m_Request.asset as T;
        else
            return null;
    }

    /// <summary>
    /// Returns true while it still waits for the bundle; false once the request has started.
    /// </summary>
    public override bool Update()
    {
        if (m_Request != null)
            return false;

        AssetBundle bundle = WwwDataManager.instance.GetDataAssetBundle(m_AssetBundleName);
        if (bundle == null)
            return true;

        m_Request = bundle.LoadAssetAsync(m_AssetName, m_Type);
        return false;
    }

    public override bool IsDone()
    {
        return m_Request != null && m_Request.isDone;
    }
}
