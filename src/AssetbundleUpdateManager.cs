/*
 * Checks which asset bundles need downloading and fetches them in order. CheckUpdate waits for
 * WwwLoaderManifestManager to load its manifests, then StartCheck compares the server manifest
 * with the local and streaming manifests. If nothing differs, it loads "text.data" directly and
 * reports a size of 0 through onLoaderComplete. Otherwise it queues every bundle whose hash
 * differs and reports the total size. The caller then calls StartDownloadUpdate, which downloads
 * the queue one coroutine at a time, fetches the "Android" file, reloads "text.data" and finally
 * fires onDownLoadComplete. Update reports byte progress while a download is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AssetbundleUpdateManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so SharedInstance returns null until this component has woken up.
    /// </summary>
    private static AssetbundleUpdateManager instance = null;
    public static AssetbundleUpdateManager SharedInstance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// fileSize is the total of the queued bundle sizes in kilobytes, plus one. isUnzip receives
    /// loadFromStreaming.
    /// </summary>
    public delegate void DelegateCheckUpdateComplete(long fileSize, bool isUnzip);
	public delegate void DelegateDownLoadProgress(long fileSize);
	public delegate void DelegateDownLoadComplete();
	///// <summary>数据校验更新完毕.</summary>
    private DelegateCheckUpdateComplete onCheckUpdateComplete;
	///// <summary>文件下载更新中.</summary>
    private DelegateDownLoadProgress onDownLoadProgress;
	///// <summary>文件下载更新完毕.</summary>
	private DelegateDownLoadComplete onDownLoadComplete;

	/// <summary>
	/// Bundle name mapped to its size in kilobytes from GetRemoteHTTPFileSize, and read again while
	/// downloading and when each download finishes.
	/// </summary>
	private Dictionary<string, long> downloadSizeList = new Dictionary<string, long>(); 
	/// <summary>
	/// FIFO queue of bundle names in manifest order; element 0 is always the one being downloaded.
	/// </summary>
	private BetterList<string> downloadNameList = new BetterList<string>();

	//当前下载的www
	private WWW www;

	//下载完的size
	private long totalDownloadedSize;

	//正在下载否
	private bool isDownloading;

	/// <summary>
	/// Last progress value sent to onDownLoadProgress: kilobytes finished plus the estimated part
	/// of the current file.
	/// </summary>
	private long tempSize;
	//当前更新文件大小
	private long curUpdateSize;

	/// <summary>
	/// Listeners accumulate with +=, so calling this twice without RemoveCheckCompleteEvent
	/// notifies the same handler twice.
	/// </summary>
	public void CheckUpdate(DelegateCheckUpdateComplete onComplete)
	{
		onCheckUpdateComplete += onComplete;
		WwwLoaderManifestManager.SharedInstance.OnComplete += LoadMainfestCompele;
		WwwLoaderManifestManager.SharedInstance.StartLoadAssetBundleManifest();
	}

    /// <summary>
    /// Unsubscribes first so a later manifest load does not rerun the check.
    /// </summary>
    private void LoadMainfestCompele()
    {
        WwwLoaderManifestManager.SharedInstance.OnComplete -= LoadMainfestCompele;
        StartCheck();
    }

    /// <summary>
    /// Three outcomes: local data matches the server (load text.data and stop), the local manifest
    /// is missing or the server matches the streaming copy (download from StreamingAssets), or the
    /// remote URL is used.
    /// </summary>
    private void StartCheck()
	{
        loadFromStreaming = false;
        // The streaming branch does not return; it still runs the per-bundle comparison below,
        // only switching the download source.
        if ((WwwLoaderManifestManager.LocalAssetBundleManifestObject == null) || (CompareAssetBundleManifest(WwwLoaderManifestManager.AssetBundleManifestObject, WwwLoaderManifestManager.StreamingAssetBundleManifestObject)))  
        {
            loadFromStreaming = true;
        }
        else if (CompareAssetBundleManifest(WwwLoaderManifestManager.AssetBundleManifestObject, WwwLoaderManifestManager.LocalAssetBundleManifestObject))
        {
            // totalSize is 0 here, so onLoaderComplete reports (0, false) to the check listeners
            // instead of firing onDownLoadComplete.
            Debuger.Log("Local Data is up to date");
            totalSize = 0;
            IList<WwwLoaderPath> pathList = new List<WwwLoaderPath>();
            pathList.Add(new WwwLoaderPath("text.data"));
            WwwLoaderManager.instance.Loader(pathList, onLoaderProgress, onLoaderComplete, "GameScene");
            return;
        }
        Debuger.Log("Check with remote data");
        //对比所有文件
        string[] allAssetbundles = WwwLoaderManifestManager.AssetBundleManifestObject.GetAllAssetBundles();
        foreach (string key in allAssetbundles)
        {
            Hash128 serverHash = WwwLoaderManifestManager.AssetBundleManifestObject.GetAssetBundleHash(key);
            // A default Hash128 stands in when there is no local manifest, so every server bundle
            // compares unequal and is queued.
            Hash128 localHash = new Hash128();
            if (WwwLoaderManifestManager.LocalAssetBundleManifestObject != null)
            {
                localHash = WwwLoaderManifestManager.LocalAssetBundleManifestObject.GetAssetBundleHash(key);
                Debuger.Log("it's local hash = " + localHash.ToString());
            }
            Debuger.Log("contains assetbundle " + key + " , it's hash =" + serverHash);
            if (!serverHash.Equals(localHash))
            {
                string downLoadUrl = WwwLoaderManifestManager.BaseDownloadingURL + key;
                long fileSize = GetRemoteHTTPFileSize(downLoadUrl);
                // A 0 size comes from a failed HEAD request or a file under 1024 bytes. 183 is
                // used instead, so the bundle still adds to the total.
                if (fileSize == 0)
                {
                    fileSize = 183;
                }
                Debuger.Log(key + " needs update");
                Debuger.Log("update file size =" + fileSize);
                downloadNameList.Add(key);
                downloadSizeList.Add(key, fileSize);
            }
        }
        // For example, queued sizes of 120 and 80 give 200, which becomes 201 after the increment
        // below.
        totalSize = 0;
        foreach(string name in downloadSizeList.Keys)
        {
         totalSize += downloadSizeList[name];
        }       
        // No bundle differs, so only text.data is reloaded, and completion goes through
        // onLoaderComplete with totalSize 0.
        if (totalSize == 0)
		{
            //这里是单机游戏版本，从webserver更新text.data版本
			//自动更新一个text.data;生成
            IList<WwwLoaderPath> pathList = new List<WwwLoaderPath>();
            pathList.Add(new WwwLoaderPath("text.data"));
            WwwLoaderManager.instance.Loader(pathList, onLoaderProgress, onLoaderComplete, "GameScene");
        }
        else
        {
            totalSize++;
            if (onCheckUpdateComplete != null)
            {
                onCheckUpdateComplete(totalSize, loadFromStreaming);
            }
        }
	}

	/// <summary>
	/// Does nothing when the queue is empty, and in that case the handlers are not subscribed.
	/// </summary>
	public void StartDownloadUpdate(DelegateDownLoadProgress onProgress, DelegateDownLoadComplete onComplete)
	{

		if(downloadNameList != null && downloadNameList.size >0)
		{
            onDownLoadProgress += onProgress;
            onDownLoadComplete += onComplete;
            StartCoroutine(DownloadUpdate(downloadNameList[0]));
		}
	}


	private bool loadFromStreaming = false;
	/// <summary>
	/// Downloads one bundle. The WWW is kept in a field so Update can read its progress. The cache
	/// is keyed by the server manifest hash, so a bundle already cached with that hash is not
	/// fetched again.
	/// </summary>
	private IEnumerator DownloadUpdate(string downloadName)
	{
        Debuger.Log("Start downloading assetbundle "+downloadName);
		//  开始下载
		string path;
		if(loadFromStreaming)
		{
            path = WwwLoaderManifestManager.m_StreamingAssetsDataURL + downloadName;
        }else{
            path = WwwLoaderManifestManager.BaseDownloadingURL + downloadName;
		}
		
		isDownloading = true;
        curUpdateSize = downloadSizeList[downloadName];
        www = WWW.LoadFromCacheOrDownload(path, WwwLoaderManifestManager.AssetBundleManifestObject.GetAssetBundleHash(downloadName));
		yield return www;
        DownloadUpdateComplete(downloadName);
	}
	
	/// <summary>
	/// Runs after each bundle. It counts the bundle as finished, removes it from the queue and
	/// releases its AssetBundle. It then starts the next bundle or, when the queue is empty,
	/// fetches the "Android" file. Success and failure both advance the queue; a failure is only
	/// logged.
	/// </summary>
	private void DownloadUpdateComplete(string downloadName)
	{
		isDownloading=false;
		//更新总下载大小
		totalDownloadedSize += downloadSizeList[downloadName];
		//移除第一个
		downloadNameList.Remove(downloadName);
		//卸载木块
		if (string.IsNullOrEmpty(www.error) && www.assetBundle != null)
		{
			// false unloads only the bundle data and keeps any objects already loaded from it.
			www.assetBundle.Unload(false);
		}
		else
		{
			Debuger.Log("Download assetbundle " + downloadName + " failed: " + www.error);
		}
		//销毁
		www=null;
        if(downloadNameList != null && downloadNameList.size > 0)
        {
            StartCoroutine(DownloadUpdate(downloadNameList[0]));
        }else if(loadFromStreaming){
            // The source of the "Android" file follows the same streaming-or-remote choice as the
            // bundles.
            StartCoroutine(DownloadFile(WwwLoaderManifestManager.m_StreamingAssetsDataURL+"Android", Application.persistentDataPath + "/Android"));
        }
        else{
            StartCoroutine(DownloadFile(WwwLoaderManifestManager.m_BaseDownloadingURL+"Android", Application.persistentDataPath + "/Android"));
		}
	}

	private long totalSize;

	private void onLoaderProgress(string path, float currentValue, float totalValue)
	{
	}

	/// <summary>
	/// totalSize separates the two callers: 0 means the up-to-date path from StartCheck, and
	/// anything else means the path after a download.
	/// </summary>
	private void onLoaderComplete()
	{
		loadComplete = true;
        if(totalSize == 0)
        {
            if(onCheckUpdateComplete != null)
            {
                onCheckUpdateComplete(totalSize, false);
            }
       }else if(onDownLoadComplete != null)
       {
        onDownLoadComplete();
       }
	}

    /// <summary>
    /// Static, so other scenes can test whether text.data has finished loading; it is never reset
    /// here.
    /// </summary>
    public static bool loadComplete = false;
	public void RemoveCheckCompleteEvent(DelegateCheckUpdateComplete onComplete)
	{
		onCheckUpdateComplete -= onComplete;
	}
	
	public void RemoveDownloadEvent(DelegateDownLoadProgress onProgress, DelegateDownLoadComplete onComplete)
	{
        onDownLoadProgress -= onProgress;
        onDownLoadComplete -= onComplete;
	}
	
	void Update()
	{
		// Example: 400 KB finished, current file 200 KB at progress 0.5 gives 400 + 100 = 500.
		if(www != null && isDownloading)
		{
			//更新总下载大小进度
            tempSize = totalDownloadedSize + (long)(www.progress * curUpdateSize); 
            if (onDownLoadProgress != null)
            {
                onDownLoadProgress(tempSize);        
            }
		}
	}

    /// <summary>
    /// 对比二个manifest 的所有AssetBundle Names 与 Hash
    /// </summary>
    /// <param name="_manifest1"></param>
    /// <param name="_manifest2"></param>
    /// <returns></returns>
    private bool CompareAssetBundleManifest(AssetBundleManifest _manifest1, AssetBundleManifest _manifest2)
	{
        // A missing manifest never counts as equal, so StartCheck treats a null local manifest as
        // out of date.
        if(_manifest1 == null || _manifest2 == null)
        {
		    return false;
		}

		// Equal counts plus a hash match for every name in the first manifest means the two hold
		// the same set of bundles.
		if(_manifest1.GetAllAssetBundles().Length != _manifest2.GetAllAssetBundles().Length)
        {
			return false;
		}

		foreach(string name in _manifest1.GetAllAssetBundles())
		{
            if (string.IsNullOrEmpty(_manifest2.GetAssetBundleHash(name).ToString()))
            {
				return false;
			}
			
			if(_manifest1.GetAssetBundleHash(name).Equals(_manifest2.GetAssetBundleHash(name)) == false)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// 获得远程文件大小
	/// </summary>
	/// <param name="sURL">远程文件的URL</param>
	/// <returns>文件的大小[字节]</returns>
	public static long GetRemoteHTTPFileSize(string sURL)
	{
		// Any exception in the HEAD request leaves 0, which StartCheck replaces with 183.
		long length = 0;
	    try
        {
	        System.Net.HttpWebRequest Myrq = (System.Net.HttpWebRequest)System.Net.HttpWebRequest.Create(sURL);
	        // HEAD returns the headers without the body, so ContentLength is read without
	        // downloading the file.
	        Myrq.Method = "HEAD";
	        System.Net.HttpWebResponse myrp = (System.Net.HttpWebResponse)Myrq.GetResponse();
	        length = myrp.ContentLength;
	        // Integer division to kilobytes: 5000 bytes gives 4, and anything under 1024 bytes
	        // gives 0.
	        length = length/1024;
	        myrp.Close();    
	    }
        catch
        {
            length = 0;
	    }
	    return length;
	}

    /// <summary>
    /// First loop retries the given URL until it succeeds with no delay between tries. It writes
    /// the bytes to filename, then starts the text.data load that ends the update. The second loop
    /// then fetches a fixed image into ShareImage.jpg, unless that file already exists.
    /// </summary>
    private IEnumerator DownloadFile(string URL, string filename)
    {
        bool downloadSuccess = false;
        while (!downloadSuccess)
        {
            Debuger.Log("Start to download Android File");
            WWW www = new WWW(URL);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                Debuger.Log("Download Android File Complete,Start Copy to persistData");
                System.IO.File.WriteAllBytes(filename, www.bytes);
                www.Dispose();
                www = null;
                // text.data loads only after the file has been written, so the load sees the new
                // copy.
                IList<WwwLoaderPath> pathList = new List<WwwLoaderPath>();
                pathList.Add(new WwwLoaderPath("text.data"));

                WwwLoaderManager.instance.Loader(pathList, onLoaderProgress, onLoaderComplete, "GameScene");

                downloadSuccess = true;
            }
            else
            {
                www.Dispose();
                www = null;
            }
        }
        bool downloadSuccess2 = false;
        while (!downloadSuccess2 && !System.IO.File.Exists(Application.persistentDataPath + "/ShareImage.jpg"))
        {
            Debuger.Log("Start to download Android File");
            WWW www = new WWW("http://assets.example/1.jpg");
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                Debuger.Log("Download Android File Complete,Start Copy to persistData");
                System.IO.File.WriteAllBytes(Application.persistentDataPath + "/ShareImage.jpg", www.bytes);
                www.Dispose();
                www = null;

                downloadSuccess2 = true;
            }
            else
            {
                www.Dispose();
                www = null;
            }
        }
    }
}
