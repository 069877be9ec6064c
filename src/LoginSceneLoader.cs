/*
 * Bootstraps the login screen from asset bundles. Once the streaming manifest has loaded, a
 * coroutine downloads login.ui and each of its dependencies, one at a time and through the cache,
 * and then sets assetReady. Update waits until that flag and inLoginScene are both true, then runs
 * StartLoadUI once. StartLoadUI hands prefabs from the bundle to other managers, creates the login
 * UI root, unloads every bundle and destroys this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoginSceneLoader : MonoBehaviour
{
    private static LoginSceneLoader instance;

    private WWW www;

    public bool inLoginScene;

    private bool assetReady;

    private List<WWW> dataList = new List<WWW>();

    public static LoginSceneLoader SharedInstance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("LoginSceneLoader").GetComponent<LoginSceneLoader>();
            }

            return instance;
        }
    }

    private bool loadUITrigger = true;

    // Use this for initialization
    void Awake()
    {
        // Survives scene loads so the download can finish before the login scene is ready.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // Subscribed before the manifest load starts so its completion is not missed.
        WwwLoaderManifestManager.SharedInstance.OnComplete += LoadMainfestCompele;
        WwwLoaderManifestManager.SharedInstance.StartLoadStreamingManifest();
    }

    void Update()
    {
        if (loadUITrigger && assetReady && inLoginScene)
        {
            loadUITrigger = false;

            StartLoadUI();

        }
    }

    void LoadMainfestCompele()
    {
        // Unsubscribed first so a later OnComplete does not start the load again.
        WwwLoaderManifestManager.SharedInstance.OnComplete -= LoadMainfestCompele;
        StartCoroutine(LoadLoginUI());
    }

    //把资源加载好放到list里
    IEnumerator LoadLoginUI()
    {
        string path;
        path = WwwLoaderManifestManager.m_StreamingAssetsDataURL + "login.ui";
        // The manifest hash lets the cache reuse a stored copy when the bundle is unchanged.
        www = WWW.LoadFromCacheOrDownload(path, WwwLoaderManifestManager.StreamingAssetBundleManifestObject.GetAssetBundleHash("login.ui"));
        yield return www;
        dataList.Add(www);

        string[] mainMenuAssetbundles = WwwLoaderManifestManager.StreamingAssetBundleManifestObject.GetAllDependencies("login.ui");


        foreach (string assetName in mainMenuAssetbundles)
        {
            string path2 = WwwLoaderManifestManager.m_StreamingAssetsDataURL + assetName;
            WWW www2 = WWW.LoadFromCacheOrDownload(path2, WwwLoaderManifestManager.StreamingAssetBundleManifestObject.GetAssetBundleHash(assetName));
            yield return www2;
            dataList.Add(www2);
        }
        // Set only after every dependency is loaded, since assets in login.ui may reference them.
        assetReady = true;
    }

    //等场景中的UI do disable 之后就执行
    void StartLoadUI()
    {
        AssetBundle assetBundle = www.assetBundle;


        MessageBox.SharedInstance.LoadPrefabs(assetBundle);

        TutorialManager.SharedInstance.LoadPrefabs(assetBundle);

        GameObject loading = assetBundle.LoadAsset("LoadingUI", typeof(GameObject)) as GameObject;
        LoadSceneManager.SharedInstance.AddLoadingUI(loading);


        GameObject waiting = assetBundle.LoadAsset("WaitingResponce", typeof(GameObject)) as GameObject;
        ServerManager.SharedInstance.LoadWaitingObject(waiting);

        GameManager.SharedInstance.DestroyMask();


        GameObject uiRootObject = assetBundle.LoadAsset("LoginUIRoot", typeof(GameObject)) as GameObject;
        GameObject uiRoot = Instantiate(uiRootObject, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        uiRoot.name = "UIRoot";


        foreach (WWW data in dataList)
        {
            // Unload(false) frees the bundle data but keeps assets already loaded, so it must come
            // after all the LoadAsset and Instantiate calls above.
            data.assetBundle.Unload(false);
            data.Dispose();
        }


        www = null;

        Destroy(gameObject);
    }

}
