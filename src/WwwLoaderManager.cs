using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Loads the bundles of a list one after another from the cache or their download path, puts each
/// in WwwDataManager, reports each finished bundle as progress 1 and then calls the completion.
/// </summary>
public class WwwLoaderManager : MonoBehaviour
{
    public delegate void DelegateLoaderProgress(string path, float currentValue, float totalValue);
    public delegate void DelegateLoaderComplete();

    private static WwwLoaderManager _instance;

    /// <summary>
    /// Made on first use, on an object kept across scene loads so a load survives LoadLevel.
    /// </summary>
    public static WwwLoaderManager instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("WwwLoaderManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<WwwLoaderManager>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// loaderType names a WwwLoaderTypeEnum value ("GameScene").
    /// </summary>
    public void Loader(IList<WwwLoaderPath> paths, DelegateLoaderProgress onProgress, DelegateLoaderComplete onComplete, string loaderType)
    {
        WwwLoaderOrderEvent order = new WwwLoaderOrderEvent();
        order.OnLoaderProgress = onProgress;
        order.OnLoaderComplete = onComplete;
        StartCoroutine(LoadAll(paths, order, (WwwLoaderTypeEnum)Enum.Parse(typeof(WwwLoaderTypeEnum), loaderType)));
    }

    private IEnumerator LoadAll(IList<WwwLoaderPath> paths, WwwLoaderOrderEvent order, WwwLoaderTypeEnum loaderType)
    {
        foreach (WwwLoaderPath loaderPath in paths)
        {
            // A bundle already held is not loaded twice: Unity refuses a second copy of a loaded bundle.
            if (!WwwDataManager.instance.ExistsData(loaderPath.assetName))
            {
                WWW www = WWW.LoadFromCacheOrDownload(loaderPath.path, loaderPath.assetHash);
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    WwwDataManager.instance.AddData(new WwwData(loaderPath.assetName, loaderType, www));
                }
                else
                {
                    Debuger.LogError("Load " + loaderPath.path + " failed: " + www.error);
                    www.Dispose();
                }
            }
            order.InvokeLoaderProgress(loaderPath.path, 1f, 1f);
        }
        order.InvokeLoaderComplete();
    }
}
