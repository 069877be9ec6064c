/*
 * Shows a downloaded activity image in a popup and sends its Go button to one of several panels
 * chosen by a key. ShowActivity() checks ActivityManager's download and shown flags and maps
 * ActivityKey to a callback. The callback overload loads the image bytes into a texture, opens the
 * background and binds the Go button. Each Open method activates its panel and hides the popup.
 * The Quit button closes the popup and, if today's daily login reward is still unclaimed, opens
 * the daily login panel.
 */
using UnityEngine;
using System.IO;

public class ActivityUIManager : MonoBehaviour {

	public delegate void ShowActivityCallBack();
	static ActivityUIManager instance;
		
	[SerializeField]
	GameObject ActivityUI;
	[SerializeField]
	GameObject ActivityBG;
	[SerializeField]
	GameObject MainTexture;
	[SerializeField]
	GameObject QuitButton;
	[SerializeField]
	GameObject GoButton;

	[SerializeField]
	GameObject PurchaseDiamondUI;
	[SerializeField]
	GameObject HeroUI;
	[SerializeField]
	GameObject ChestUI;
	[SerializeField]
	GameObject StoreUI;
    [SerializeField]
    GameObject DailyLoginUI;
    [SerializeField]
    GameObject SuperActivityUI;
	MemoryStream MS1;

	Texture2D thePic;
	/// <summary>
	/// Resolved lazily from the scene object named "Activity" on first access and then cached;
	/// throws if that object or its component is missing.
	/// </summary>
	public static ActivityUIManager SharedInstance
	{
		get
		{
			if(instance == null)
			{
				instance = GameObject.Find("Activity").GetComponent<ActivityUIManager>();
			}
			return instance;

		}
	}
    public bool isActivityDownLoad { get; private set; }
	void Awake (){
        MS1 = new MemoryStream();
        thePic =new Texture2D(100,100);
        isActivityDownLoad = false;
	}
	void Start () {
        // Added once in Start with +=, so enabling the object again does not stack quit handlers.
        UIEventListener.Get(QuitButton).onClick += delegate(GameObject game) {
            ActivityBG.gameObject.SetActive(false);
            if (!DailyRegesterManager.SharedInstance.isOneDayGet)
            {
                DailyLoginUI.gameObject.SetActive(true);
            }
        };
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable()
	{
		UIScale();
	}

    /// <summary>
    /// Rewinds to 0, reads Length bytes into a new array, then rewinds again so the caller's stream
    /// is left at its start.
    /// </summary>
    public byte[] StreamToBytes(Stream stream)
    {
        MemoryStream ms = new MemoryStream ();

        byte [] bytes = new byte[stream.Length];

        stream.Position = 0;

        stream.Read(bytes, 0, bytes.Length);

        stream.Seek(0, SeekOrigin.Begin);

        return bytes;

    }
           
	public void GetPic(){
        // LoadImage replaces the 100x100 placeholder's size and pixels with the decoded image; the
        // widget is then forced to 1500x900 whatever that size is.
        bool isok=thePic.LoadImage(ActivityManager.SharedInstance.TheByte);
        MainTexture.GetComponent<UITexture>().mainTexture = thePic;
		MainTexture.GetComponent<UIWidget>().width = 1500;
		MainTexture.GetComponent<UIWidget>().height = 900;


    }

	public void ShowActivity(ShowActivityCallBack ActivityCallBack)
	{
		GetPic ();
		ActivityBG.gameObject.SetActive(true);
		// Assigned with = rather than +=, so each call replaces the previous Go handler and only
		// the latest callback runs.
		UIEventListener.Get(GoButton).onClick = delegate(GameObject game){
            ActivityCallBack();
		};
	}

	public void ShowActivity(string thekey)
	{
		switch(thekey)
		{
		case "PurchaseUI":
			ShowActivity(new ShowActivityCallBack(OpenPurchaseUI));
			break;
		case "HeroUI":
			ShowActivity(new ShowActivityCallBack(OpenHeroUI));
			break;
		case "ChestUI":
			ShowActivity(new ShowActivityCallBack(OpenChestUI));
			break;
		case "StoreUI":
			ShowActivity(new ShowActivityCallBack(OpenStoreUI));
			break;
        case "SuperActivity":
            ShowActivity(new ShowActivityCallBack(OpenSuperActivityUI));
            break;
		case "Empty":
			break;
        default:
            break;
		}
	}

	void OpenPurchaseUI()
	{
		PurchaseDiamondUI.gameObject.SetActive(true);
		ActivityBG.gameObject.SetActive(false);
	}

	void OpenHeroUI()
	{
		HeroUI.gameObject.SetActive(true);
		ActivityBG.gameObject.SetActive(false);
	}
	void OpenChestUI()
	{
		ChestUI.gameObject.SetActive(true);
		ActivityBG.gameObject.SetActive(false);
	}
	void OpenStoreUI()
	{
		StoreUI.gameObject.SetActive(true);
		ActivityBG.gameObject.SetActive(false);
	}
    void OpenSuperActivityUI()
    {
        SuperActivityUI.gameObject.SetActive(true);
        ActivityBG.gameObject.SetActive(false);
    }
	public void ShowActivity()
	{
        if (!ActivityManager.SharedInstance.isActivityDownLoad)
        {
            return;
        }
		// Runs only while ActivityManager reports the image downloaded and not yet shown;
		// SetActivityShow then records it as shown even when the key, such as "Empty", opened
		// nothing.
		if(!ActivityManager.SharedInstance.IsActivityShowed)
		{

			ShowActivity(ActivityManager.SharedInstance.ActivityKey);
				
			ActivityManager.SharedInstance.SetActivityShow();
		}
	}

    void UIScale()
    {
        float globalScale = UIHelper.GetAdjustValue(1.0f, 0.8f);
        transform.localScale = new Vector3(globalScale, globalScale, globalScale);
    }
	void ResetTR()
	{
		TweenRotation TR = ActivityBG.GetComponent<TweenRotation>();
		if(TR != null)
		{
			TR.ResetToBeginning();
			TR.PlayForward();
		}
	}

}
