/*
 * Captures the screen to a file and passes it, with a fixed title and link and text chosen by
 * share type, to a native share call through SDKBridge as a JSON string. ShareScreenShot starts a
 * coroutine that deletes any old capture, requests a new one, polls until the file exists, then
 * builds the JSON and shares. isSharing blocks a second share until that coroutine ends. ShareText
 * shares plain text with an image path and takes no capture.
 */
using UnityEngine;
using System.Collections;
using JsonOrg;

public class ShareManager : MonoBehaviour {

    private static ShareManager instance;
    public static ShareManager SharedInstance
    {
        get
        {
            if (instance == null)
                instance = GameObject.Find("ShareManager").GetComponent<ShareManager>();
            return instance;
        }
    }
    /// <summary>
    /// Cleared only at the end of CaptureScreen.
    /// </summary>
    public bool isSharing = false;

	// Use this for initialization
	void Start () {
	
	}
	
    public void ShareScreenShot(ShareButton.ShareType _shareType)
    {
        if (!isSharing)
        {
            isSharing = true;
            StartCoroutine(CaptureScreen(_shareType));
        }
    }

    public const string STATISTIC_SCREENSHOT = "screenshot.png";

    IEnumerator CaptureScreen(ShareButton.ShareType _shareType)
    {
        string path = System.IO.Path.Combine(Application.persistentDataPath, STATISTIC_SCREENSHOT);

        Debuger.Log("Start Capture Screen at path: " + path);

        // Removing the previous file first makes the existence check below wait for this capture
        // instead of finding the old one.
        System.IO.File.Delete(path);

        Application.CaptureScreenshot(STATISTIC_SCREENSHOT);

        // The capture is not yet on disk when the call returns, so the file is checked every 0.05
        // s.
        while (!IsFileExist(path))
        {
            yield return new WaitForSeconds(0.05f);
        }

        Debuger.Log("Find Captured Screen at path: " + path);

        JsonObject json = new JsonObject();
        json.Put("Title", "星光格林童话");
        json.Put("TitleUrl", "http://www.game-studio.example/fairytales/download.html");
        json.Put("Site", "星光格林童话");
        json.Put("SiteUrl", "http://www.game-studio.example/fairytales/download.html");
        json.Put("ImageUrl", "http://assets.game-studio.example/1.jpg");

        // Each of the six ShareType members has a case; a value outside them leaves Text and
        // Comment unset.
        switch (_shareType)
        {
            case ShareButton.ShareType.HeroGet:
                json.Put("Text", "我在星光格林童话抽到了一个新英雄！");
                json.Put("Comment", "我在星光格林童话抽到了一个新英雄！");
                break;

            case ShareButton.ShareType.HighScore:
                json.Put("Text", "这是我在星光格林童话里的排名哦！");
                json.Put("Comment", "这是我在星光格林童话里的排名哦！");
                break;

            case ShareButton.ShareType.Rankup:
                json.Put("Text", "我在星光格林童话里的排名上升了！");
                json.Put("Comment", "我在星光格林童话里的排名上升了！");
                break;

            case ShareButton.ShareType.FightList:
                json.Put("Text", "这是我在星光格林童话里的军队！");
                json.Put("Comment", "这是我在星光格林童话里的军队！");
                break;
            
            case ShareButton.ShareType.EndlessMode:
                json.Put("Text", "我在星光格林童话里获得了新高分！");
                json.Put("Comment", "我在星光格林童话里获得了新高分！");
                break;
            
            case ShareButton.ShareType.Normal:
                json.Put("Text", "我正在玩星光格林童话，一起来玩吧！");
                json.Put("Comment", "我正在玩星光格林童话，一起来玩吧！");
                break;
        }

        json.Put("ImagePath", path);

        SDKBridge.OneKeyShare(json.ToString());

        isSharing = false;
    }

    bool IsFileExist(string path)
    {
        return System.IO.File.Exists(path);
    }
    
    public void ShareText(string text)
    {
        JsonObject json = new JsonObject();
        json.Put("Text", text);
        // Shares whatever image sits at ShareImage.jpg in the persistent data folder; this method
        // does not create it.
        json.Put("ImagePath", Application.persistentDataPath + "/ShareImage.jpg");
        SDKBridge.OneKeyShare(json.ToString());
    }
}
