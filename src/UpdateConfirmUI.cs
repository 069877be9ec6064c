/*
 * Shows a pending download's size and waits for confirmation. On confirm it opens the download UI
 * with the stored TotalSize and hides itself. AssignDownloadInfo must run before the click for the
 * size to be set.
 */
using UnityEngine;

public class UpdateConfirmUI : MonoBehaviour
{
    [SerializeField]
    UILabel downloadSize;

    [SerializeField]
    GameObject confirmButton;

    public long TotalSize { get; private set; }

    [SerializeField]
    GameObject downloadUI;

    void Start()
    {
        UIEventListener.Get(confirmButton).onClick += delegate (GameObject button)
        {
            downloadUI.SetActive(true);
            // The size given to DownloadUI is the one stored by AssignDownloadInfo.
            downloadUI.GetComponent<DownloadUI>().StartDownloading(TotalSize, false);

            gameObject.SetActive(false);

        };
    }

    public void AssignDownloadInfo(long size)
    {
        TotalSize = size;
        // The value is shown as given with a "kb" suffix, so 2048 reads "2048kb".
        downloadSize.text = size.ToString() + "kb";
    }

	
}
