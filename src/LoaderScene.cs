/*
 * Loading screen: once WwwLoaderManifestManager finishes loading manifests, it asks
 * WwwLoaderManager for six data and scene bundles. It shows their progress on progressBar and then
 * starts loading EndlessModeScene asynchronously.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoaderScene : MonoBehaviour {

	public UISprite progressBar;
	public UILabel lblStatus;

	void Awake()
	{	
	}

	// Use this for initialization
	void Start () {
		lblStatus.text = "初始化中...";
        // Subscribe before starting the load so completion cannot be missed.
        WwwLoaderManifestManager.SharedInstance.OnComplete += LoadMainfestCompele;
        WwwLoaderManifestManager.SharedInstance.StartLoadAssetBundleManifest();
	}

	void LoadMainfestCompele()
	{
        LoadAssetBundles();
		// Unsubscribes so a later manifest load elsewhere does not start this loading again.
		WwwLoaderManifestManager.SharedInstance.OnComplete -= LoadMainfestCompele;
	}

    private void LoadAssetBundles()
    {
        IList<WwwLoaderPath> pathList = new List<WwwLoaderPath>();
        pathList.Add(new WwwLoaderPath("endlesspart.data"));
        pathList.Add(new WwwLoaderPath("coingroup.data"));
        pathList.Add(new WwwLoaderPath("common.gamescene"));
        pathList.Add(new WwwLoaderPath("seaside.gamescene"));
        pathList.Add(new WwwLoaderPath("sounds.gamescene"));
        pathList.Add(new WwwLoaderPath("fxs.gamescene"));

        lblStatus.text = "场景加载中，请稍候。。。";
        WwwLoaderManager.instance.Loader(pathList, onLoaderProgress, onLoaderComplete, "GameScene");
    }

    private void onLoaderProgress(string path, float currentValue, float totalValue)
    {
        // currentValue is assigned to fillAmount as is; totalValue is not used.
        progressBar.fillAmount = currentValue;
    }

    private void onLoaderComplete()
    {
        lblStatus.text = "场景正在初始化，请等待。。。";
        // LoadLevelAsync is not awaited, so the status label stays until the scene switches.
        Application.LoadLevelAsync("EndlessModeScene");
    }
}
