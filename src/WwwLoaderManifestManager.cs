/*
 * Finds and loads Unity AssetBundleManifest objects from three places: the StreamingAssets folder,
 * a persistent local folder and a remote server. Each result is kept in a static field for other
 * code to read. Awake builds the base URL for each source per platform and keeps the object alive
 * across scenes. Each loader coroutine downloads the manifest bundle named after the platform
 * folder, takes its "AssetBundleManifest" asset, unloads the bundle and raises OnComplete or
 * OnError. Outside test mode the local manifest is read first and the server load always follows
 * it, so handlers should be attached before a load starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class WwwLoaderManifestManager : MonoBehaviour {

    private const string kAssetBundlesPath = "/AssetBundles/";

    /// <summary>
    /// Filled lazily by SharedInstance on first access.
    /// </summary>
    private static WwwLoaderManifestManager instance;

    public delegate void DelegateLoaderComplete();
    public delegate void DelegateLoaderError();

    public event DelegateLoaderComplete OnComplete;
    public event DelegateLoaderError OnError;

    /// <summary>
    /// Prefixes that the loaders join directly with the platform folder name, so the result is the
    /// manifest bundle URL for that source.
    /// </summary>
    public static string m_BaseDownloadingURL = string.Empty;
    public static string m_LocalDataURL = string.Empty;
    public static string m_StreamingAssetsDataURL = string.Empty;
    /// <summary>
    /// Server manifest, which WwwLoaderPath reads to look up bundle hashes.
    /// </summary>
    private static AssetBundleManifest m_AssetBundleManifest;
    private static AssetBundleManifest m_LocalAssetBundleManifest;
    private static AssetBundleManifest m_StreamingAssetBundleManifest;

    #region - GetSet -

    public static WwwLoaderManifestManager SharedInstance
    {
        get
        {
            if (instance == null)
            {
                // The scene must contain a GameObject named "WwwManifestManager"; if it does not,
                // Find returns null and the GetComponent call throws.
                instance = GameObject.Find("WwwManifestManager").GetComponent<WwwLoaderManifestManager>();
            }
            return instance;
        }
    }

    public static string BaseDownloadingURL
    {
        get { return m_BaseDownloadingURL; }
        set { m_BaseDownloadingURL = value; }
    }

    public static AssetBundleManifest AssetBundleManifestObject
    {
        get { return m_AssetBundleManifest; }
        set { m_AssetBundleManifest = value; }
    }
    public static AssetBundleManifest LocalAssetBundleManifestObject
    {
        get { return m_LocalAssetBundleManifest; }
    }
    public static AssetBundleManifest StreamingAssetBundleManifestObject
    {
        get { return m_StreamingAssetBundleManifest; }
    }

    #endregion

    void Awake()
    {
        // Keeps the object, its running coroutines and its event subscribers alive when scenes
        // change.
        DontDestroyOnLoad(gameObject);
        string path = GetRelativePath();
        string platform = GetPlatformFolderForAssetBundles(Application.platform);
        m_StreamingAssetsDataURL = GetStreamingAssetsPath();
        m_LocalDataURL = GetPersistentDataPath();
        // The loaders append the platform name again, because Unity names the manifest bundle
        // after its build output folder, for example ".../Android/Android".
        BaseDownloadingURL = "http://assetbundles.example/" + platform + "/";
    }
    //开始loader Streaming AssetBundleManifest
    public void StartLoadStreamingManifest()
    {
        StartCoroutine(LoadStreamingAssetBundleManifest());
    }
    //开始loader Server AssetBundleManifest
    public void StartLoadAssetBundleManifest()
    {
        // In test mode only the server manifest is fetched; otherwise the local copy is read first
        // and then the server copy.
        if (GameStateManager.isTest)
        {
            StartCoroutine(LoadAssetBundleManifest());
        }
        else 
        {
            StartCoroutine(LoadLocalAssetBundleManifest());
        }
    }

    IEnumerator LoadAssetBundleManifest()
    {
        WWW download = null;
        string manifestName = GetPlatformFolderForAssetBundles(Application.platform);
        string url = m_BaseDownloadingURL + manifestName;
        Debuger.Log("Load Manifest at path: " + url);
        download = new WWW(url);
        yield return download;
        // A download can finish without an error and still not hold a bundle, so both conditions
        // are checked before the manifest is read.
        if (string.IsNullOrEmpty(download.error) && download.assetBundle != null)
        {
            m_AssetBundleManifest = (AssetBundleManifest)download.assetBundle.LoadAsset("AssetBundleManifest", typeof(AssetBundleManifest));
            // Unload(false) frees the bundle's data but keeps the loaded manifest object usable.
            download.assetBundle.Unload(false);
            Debuger.Log("AssetManifest contains " + m_AssetBundleManifest.GetAllAssetBundles().GetValue(0));
        }
        else 
        {
            Debuger.Log(download.error);
            InvokeError();
            yield break;
        }
        Debuger.Log("Asset Manifest Load complete");
        InvokeComplete();
    }

    IEnumerator LoadStreamingAssetBundleManifest()
    {
        WWW download = null;
        string manifestName = GetPlatformFolderForAssetBundles(Application.platform);
        string url = m_StreamingAssetsDataURL + manifestName;
        Debuger.Log("Load Manifest at path: " + url);
        download = new WWW(url);
        yield return download;
        // On failure the streaming manifest stays null, yet OnComplete still fires, so handlers
        // must check StreamingAssetBundleManifestObject themselves.
        if (string.IsNullOrEmpty(download.error) && download.assetBundle != null) 
        {
            m_StreamingAssetBundleManifest = (AssetBundleManifest)download.assetBundle.LoadAsset("AssetBundleManifest", typeof(AssetBundleManifest));
            download.assetBundle.Unload(false);
        }
        Debuger.Log("Local Streaming Asset Manifest Load complete");
        InvokeComplete();
    }

    IEnumerator LoadLocalAssetBundleManifest()
    {
        WWW download = null;
        string manifestName = GetPlatformFolderForAssetBundles(Application.platform);
        string url = m_LocalDataURL + manifestName;
        Debuger.Log("Load Manifest at path: " + url);
        download = new WWW(url);
        yield return download;
        // Whether or not the local read succeeds, the server load runs next. The completion or
        // error event therefore comes from the server load, and the local manifest is left for
        // comparison with it.
        if (!string.IsNullOrEmpty(download.error))
        {
            Debuger.Log("Local Asset Manifest is null");
            StartCoroutine(LoadAssetBundleManifest());
        }
        else
        {
            m_LocalAssetBundleManifest = (AssetBundleManifest)download.assetBundle.LoadAsset("AssetBundleManifest", typeof(AssetBundleManifest));
            download.assetBundle.Unload(false);
            StartCoroutine(LoadAssetBundleManifest());
        }
    }


    void InvokeComplete()
    {
        // With no subscribers the event is null, so it is checked before being invoked.
        if (OnComplete != null)
        {
            OnComplete();
        }
    }

    void InvokeError()
    {
        // With no subscribers the event is null, so it is checked before being invoked.
        if (OnError != null)
        {
            OnError();
        }
    }

    /// <summary>
    /// 获取相对路径
    /// </summary>
    public string GetRelativePath()
    {
        if (Application.isEditor)
            return "file://" + System.Environment.CurrentDirectory.Replace("\\", "/"); // Use the build directory
        else if (Application.isWebPlayer)
            return System.IO.Path.GetDirectoryName(Application.absoluteURL).Replace("\\", "/") + "/StreamingAssets";
        else if (Application.isMobilePlatform || Application.isConsolePlatform)
            return Application.streamingAssetsPath;
        else // For standalone player.
            return "file://" + Application.streamingAssetsPath;
    }

    static string GetPlatformFolderForAssetBundles(RuntimePlatform platform)
    {
        // Any other platform gives null, and concatenating null leaves the URL as the bare base
        // prefix.
        switch (platform)
        {
            case RuntimePlatform.Android:
                return "Android";
            case RuntimePlatform.IPhonePlayer:
                return "iOS";
            case RuntimePlatform.WindowsWebPlayer:
            case RuntimePlatform.OSXWebPlayer:
                return "WebPlayer";
            case RuntimePlatform.WindowsPlayer:
                return "Windows";
            case RuntimePlatform.OSXPlayer:
                return "OSX";
            default:
                return null;
        }
    }

    public string GetStreamingAssetsPath()
    {
        if (Application.isEditor)
            return "file://" + Application.streamingAssetsPath + "/";
        else if (Application.isWebPlayer)
            return System.IO.Path.GetDirectoryName(Application.absoluteURL).Replace("\\", "/") + "/StreamingAssets";
        else if (Application.platform == RuntimePlatform.Android)
            return "jar:file://" + Application.dataPath + "!/assets/";
        else
            return "file://" + Application.streamingAssetsPath + "/";
    }

    public string GetPersistentDataPath()
    {
        if (Application.isEditor)
            return "file://" + System.Environment.CurrentDirectory.Replace("\\", "/") + "/AssetBundles/Android/"; // Use the build directory
        else if (Application.isWebPlayer)
            return System.IO.Path.GetDirectoryName(Application.absoluteURL).Replace("\\", "/") + "/StreamingAssets";
        else if (Application.platform == RuntimePlatform.Android)
            return "file:///" + Application.persistentDataPath + "/";
        else
            return "file://" + Application.streamingAssetsPath + "/";
    }
}
