/*
 * Shows asset bundle download or unpack progress. StartDownloading records the total and
 * subscribes to AssetbundleUpdateManager, and the progress callbacks update the label and the bar.
 * Completion unsubscribes, hides the panel and returns to the login buttons.
 */
using UnityEngine;

public class DownloadUI : MonoBehaviour
{
    [SerializeField]
    private UILabel ProgressLabel;

    [SerializeField]
    private UISprite curProgress;

    [SerializeField]
    private UILabel displayLabel;

    public long TotalSize { get; private set; }

    private void Start()
    {

    }

    private void Update()
    {
    
    }

    public void StartDownloading(long totalSize, bool isUnZip)
    {
        // TotalSize is set before subscribing so that the first progress callback divides by the
        // right total.
        this.TotalSize = totalSize;
        AssetbundleUpdateManager.SharedInstance.StartDownloadUpdate(
            this.OnDownloadProgress, this.OnDownloadComplete);
        if (isUnZip)
        {
            this.displayLabel.text = "正在解包中，不消耗流量，请稍候";
        }
        else
        {
            this.displayLabel.text = "正在玩命下载中";
        }
    }

    private void OnDownloadProgress(long size)
    {
        // Example: a size of 512 with a TotalSize of 2048 shows "512/2048KB" and fills the bar to
        // 0.25.
        this.ProgressLabel.text = size + "/" + this.TotalSize + "KB";
        this.curProgress.fillAmount = (float)size / (float)this.TotalSize;
    }

    private void OnDownloadComplete()
    {
        Debuger.Log("download update complete");
        GameManager.SharedInstance.InitializeAllModel();

        // Both callbacks are unsubscribed before the panel is deactivated, so later update events
        // no longer reach it.
        AssetbundleUpdateManager.SharedInstance.RemoveDownloadEvent(
            this.OnDownloadProgress, this.OnDownloadComplete);
        this.gameObject.SetActive(false);

        LoginUIManager.SharedInstance.ShowLoginButtons(true);

        if (SDKMessageManager.SharedInstance.IsMiLogin)
        {
            LoginUIManager.SharedInstance.MiLogin();
            LoginUIManager.SharedInstance.ShowSDKButton();
        }
    }
}
