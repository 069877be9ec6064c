/*
 * Drives the login scene. On Start it asks AssetbundleUpdateManager for an update check, and
 * OnCheckComplete then enables the login buttons, starts unpacking, or opens the update
 * confirmation page. UserManager's login and register events close the login windows, and
 * LoginSuccess shows a progress bar that Update advances. Once GameManager reports all model data
 * loaded, Update calls LoadingMain once, which hands off to the main menu loaders and destroys the
 * login scene objects. Until login, Update also keeps the buttons hidden while any login, register
 * or update page is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoginUIManager : MonoBehaviour
{
    /// <summary>
    /// 单例
    /// </summary>
    private static LoginUIManager instance;

    #region UIManager状态信号
    [SerializeField]
    private GameObject NormalLoginButton;
    [SerializeField]
    private GameObject QuickLoginButton;
    [SerializeField]
    private GameObject AndroidLoginButton;
    [SerializeField]
    private GameObject SDKLoginButton;
    [SerializeField]
    private GameObject NormalLoginPage;
    [SerializeField]
    private GameObject NormalRegisterPage;
    [SerializeField]
    private GameObject LoginButtons;
    [SerializeField]
    private GameObject UpdateConfirmPage;
    [SerializeField]
    private GameObject UpdatePage;
    [SerializeField]
    private GameObject DownLoadingUI;
    [SerializeField]
    private GameObject VersionControl;
    [SerializeField]
    private GameObject Bulletin;
    [SerializeField]
    private GameObject LoadingBar;
    #endregion

    /// <summary>
    /// 异步加载Main场景时需要的字段
    /// </summary>
    private AsyncOperation async;
    /// <summary>
    /// 读条需要的
    /// </summary>
    private bool isAsyncLoadingStart;
    /// <summary>
    /// 读条需要的
    /// </summary>
    private bool isLoginOK;
    /// <summary>
    /// 读条需要的
    /// </summary>
    private bool isCheckOK;
    /// <summary>
    /// Ceiling for the login progress bar in Update; it is also passed to
    /// LoadSceneManager.StartLoadScene in LoadingMain.
    /// </summary>
    private float progressLimit = 0.2f;
    /// <summary>
    /// Every object listed here is destroyed when LoadingMain starts the switch to the main menu.
    /// </summary>
    public GameObject[] LoginSceneObjects;

    #region 初始化
    /// <summary>
    /// Finds the GameObject named "LoginUIManager" on first use and caches its component. If no
    /// such object exists it logs and returns null, and it tries the lookup again on the next
    /// access.
    /// </summary>
    public static LoginUIManager SharedInstance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = GameObject.Find("LoginUIManager");
                if (go != null)
                {
                    instance = go.GetComponent<LoginUIManager>();
                }
                else
                {
                    Debuger.Log("LoginUIManager GameObject Not found");
                }
            }
            return instance;
        }
    }

    void Start()
    {       
		//read progress bar 
		this.LoadingBar.transform.parent.parent.gameObject.SetActive(false);
		this.LoadingBar.transform.parent.gameObject.SetActive(false);
        // The buttons stay hidden until OnCheckComplete sets isCheckOK, after which Update
        // controls them.
        this.ShowLoginButtons(false);

        UIEventListener.Get(this.NormalLoginButton).onClick += (GameObject Button) =>
        {
            this.NormalLoginPage.SetActive(true);
        };
        UIEventListener.Get(this.QuickLoginButton).onClick += this.QuickLogin;
        UIEventListener.Get(this.AndroidLoginButton).onClick += this.AndroidLogin;
        UIEventListener.Get(this.SDKLoginButton).onClick += (GameObject button) =>
        {
            this.MiLogin();
        };
        UserManager.SharedInstance.LoginSuccessEvent += this.LoginSuccess;
        UserManager.SharedInstance.RegisterEvent += this.FirstEnterGame;

        // The update check runs last, after all click handlers and UserManager events are wired.
        this.CheckAssetBundleUpdate();
    }
    private void AndroidLogin(GameObject button)
    {
        UserManager.SharedInstance.CustomAndroidLogin(SDKMessageManager.SharedInstance.AndroidUsername, SDKMessageManager.SharedInstance.AndroidPassword);
    }
    public void MiLogin()
    {
		// While an SDK login attempt is pending, the flag makes further calls return early. The
		// flag is set before SDKBridge.Login, so repeated clicks do not start a second login.
		if (SDKMessageManager.SharedInstance.IsTryingSDKLogin) {
			return;
		}
		SDKMessageManager.SharedInstance.IsTryingSDKLogin = true;
		SDKBridge.Login (string.Empty);
    }
    public void ShowEnterGameButton()
    {
        this.AndroidLoginButton.SetActive(true);
        this.SDKLoginButton.SetActive(false);
        this.NormalLoginButton.SetActive(false);
        this.QuickLoginButton.SetActive(false);
        // The bulletin opens only if the announcement has already been downloaded.
        if (ActivityManager.SharedInstance.IsAnnouncementDownloaded)
        {
            this.Bulletin.SetActive(true);
        }
    }
    public void ShowSDKButton()
    {
        this.SDKLoginButton.SetActive(true);
        this.AndroidLoginButton.SetActive(false);
        this.NormalLoginButton.SetActive(false);
        this.QuickLoginButton.SetActive(false);
    }
    private void OnCheckComplete(long size, bool isUnzip)
    {
        this.VersionControl.GetComponent<VersionControl>().HideMask();
        // The handler removes itself, so each CheckAssetBundleUpdate result is handled once.
        AssetbundleUpdateManager.SharedInstance.RemoveCheckCompleteEvent(this.OnCheckComplete);
        this.isCheckOK = true;
        // A size of 0 means there is nothing to fetch, so models are initialised here. Otherwise
        // DownloadUI's completion runs the same initialisation and button and SDK steps after the
        // download.
        if (size == 0)
        {
            GameManager.SharedInstance.InitializeAllModel();
            this.ShowLoginButtons(true);
            Debuger.Log("无更新");
            if (SDKMessageManager.SharedInstance.IsMiLogin)
            {
                this.MiLogin();
                this.ShowSDKButton();
            }
        }
        else if (isUnzip)
        {
            this.DownLoadingUI.SetActive(true);
            this.DownLoadingUI.GetComponent<DownloadUI>().StartDownloading(size, true);
        }
        else
        {
            // When a download needs confirmation, the buttons are hidden and the size goes to
            // UpdateConfirmUI; Update keeps the buttons hidden while that page is active.
            this.ShowLoginButtons(false);
            this.UpdateConfirmPage.SetActive(true);
            this.UpdateConfirmPage.GetComponent<UpdateConfirmUI>().AssignDownloadInfo(size);
        }
    }
    public void CheckAssetBundleUpdate()
    {
        AssetbundleUpdateManager.SharedInstance.CheckUpdate(this.OnCheckComplete);
    }
    #endregion

    void Update()
    {
        //检查按钮页面的显示和隐藏
        if (!isLoginOK && isCheckOK && !UserManager.SharedInstance.hasLogin)
        {
            if (this.NormalLoginPage.activeSelf || this.NormalRegisterPage.activeSelf || this.UpdateConfirmPage.activeSelf || this.UpdatePage.activeSelf)
            {
                this.ShowLoginButtons(false);
            }
            else
            {
                this.ShowLoginButtons(true);
            }
        }

        // isAsyncLoadingStart is set before LoadingMain, so this branch fires once and also stops
        // the bar from advancing below.
        if (!this.isAsyncLoadingStart && GameManager.SharedInstance.IsAllModelDataLoaded)
        {
            this.isAsyncLoadingStart = true;
           
           this.LoadingMain();
           
        }

        // Between login and scene loading the bar rises by 0.1 per second and is clamped at
        // progressLimit. Starting from 0.05, it reaches 0.2 after 1.5 seconds and waits there.
        if (!this.isAsyncLoadingStart && this.isLoginOK)
        {
            
            this.LoadingBar.GetComponent<UISprite>().fillAmount += 0.1f * Time.deltaTime;
            if (this.LoadingBar.GetComponent<UISprite>().fillAmount >= this.progressLimit)
            {
                this.LoadingBar.GetComponent<UISprite>().fillAmount = this.progressLimit;
            }
        }

    }

    public void FirstEnterGame()
    {
        this.LoginButtons.SetActive(false);
        this.NormalRegisterPage.GetComponent<CommonUIEffect>().CloseWindow();
    }

    private void QuickLogin(GameObject button)
    {
        UserManager.SharedInstance.CustomQuickLogIn();
    }

    public void ShowLoginButtons(bool isShow)
    {
        if (isShow)
        {
            this.LoginButtons.SetActive(true);
        }
        else
        {
            this.LoginButtons.SetActive(false);
        }
    }

    private void LoginSuccess()
    {
        this.isLoginOK = true;
        Debuger.Log("Login Success");
        this.ShowLoginButtons(false);
		// Shows the bar's parent and grandparent that Start hid, then starts the bar at 0.05 for
		// Update to advance.
		this.LoadingBar.transform.parent.parent.gameObject.SetActive(true);
		this.LoadingBar.transform.parent.gameObject.SetActive(true);
        this.LoadingBar.GetComponent<UISprite>().fillAmount = 0.05f;
        this.NormalLoginPage.GetComponent<CommonUIEffect>().CloseWindow();
    }

    private System.Collections.IEnumerator LoadingMainScene()
    {
        this.async = Application.LoadLevelAsync("NewMainMenu");      
        yield return this.async;
    }

	private void LoadingMain()
	{
		LoadSceneManager.SharedInstance.StartLoadScene (string.Empty, this.progressLimit, 0.3f, false, false);
        MainSceneAssetLoader.SharedInstance.isInMainMenuScene = true;
        MainSceneAssetLoader.SharedInstance.loadMainUITrigger = true;
        MainMenuLoader.SharedInstance.EnableAudioLisener();
		foreach(GameObject go in this.LoginSceneObjects)
		{
			Destroy(go);
		}
	}
}
