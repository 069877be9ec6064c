/*
 * A singleton, found by object name, that shows a loading screen and loads a scene asynchronously.
 * StartLoadScene instantiates the prefab given earlier through AddLoadingUI, picks which panels it
 * shows, pauses audio and starts a delayed load. Update then maps the load's progress onto the bar
 * until the load is done. The loading UI survives the scene change and stays until
 * DestroyLoadingUI removes it and sets audio pause from SettingManager's Sound value.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 加载场景管理器
/// </summary>
public class LoadSceneManager : MonoBehaviour
{
    private static LoadSceneManager instance;

    public static LoadSceneManager SharedInstance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("LoadSceneManager").GetComponent<LoadSceneManager>();
            }
            return instance;
        }
    }

    private GameObject loadingUI;
    private GameObject curLoadingUI;
    private LoadingUI _loadingUI;
    private AsyncOperation async;
    private bool isLoading;
    private float initialProgress;
    public float endProgress;
    private int curTip = 7;

    /// <summary>
    /// Maps async.progress from 0–1 into initialProgress–endProgress; e.g. 0.2 and 0.8 with
    /// progress 0.5 give 0.2 + 0.5 × 0.6 = 0.5.
    /// </summary>
    public float currentProgress
    {
        get
        {
            return initialProgress + async.progress * (endProgress - initialProgress);
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    public void AddLoadingUI(GameObject loading)
    {
        loadingUI = loading;
    }

    IEnumerator AsyncLoadScene(string loadName, float delay)
    {
        yield return new WaitForSeconds(delay);
        // Set only after the delay, so Update reads async only once it exists.
        isLoading = true;
        async = Application.LoadLevelAsync(loadName);
        yield return async;
    }

    void Update()
    {
        if (isLoading)
        {
            if (async.isDone)
            {
                isLoading = false;
            }
            else
            {
                SetLoadProgress(initialProgress + async.progress * (endProgress - initialProgress));
            }
        }
    }

    /// <summary>
    /// When called each frame, moves the bar toward pauseProgress by a quarter of its length per
    /// second and stops once past it; it also replaces endProgress for later progress mapping.
    /// </summary>
    public void SlowMoveToward(float pauseProgress)
    {
        endProgress = pauseProgress;
        if (_loadingUI.loadingBar.fillAmount <= pauseProgress)
        {
            float progress = _loadingUI.loadingBar.fillAmount + 1 / 4f * Time.deltaTime;
            _loadingUI.SetLoadProgess(progress);
        }
    }

    //参数1：场景名字
    //参数2：进度条起始位置
    //参数3：进度条终止位置
    //参数4：显示类型
    //参数5：是否开启黑色遮罩
    public void StartLoadScene(string sceneName, float initialProgress, float endProgress, bool tipsOn, bool blackMaskOn)
    {
        //关掉MainMenu的音乐
        if (GameManager.SharedInstance.IsGameStart)
        {
            GameSoundManager.SharedInstance.GetSound("MainMenuBgm").Stop();
        }

        AudioListener.pause = true;


        this.initialProgress = initialProgress;
        this.endProgress = endProgress;
        //用此方法动态实例化loading UI
        curLoadingUI = Instantiate(loadingUI, new Vector3(-10000, 0, 0), Quaternion.identity) as GameObject;
        // Needs the prefab from AddLoadingUI, which must be set before this call.
        _loadingUI = curLoadingUI.GetComponent<LoadingUI>();


        if (blackMaskOn)
        {
            _loadingUI.BlackMaskOn();
        }
        else
        {
            _loadingUI.CommonLoadingUIOn();

            if (tipsOn)
            {
                // Integer Random.Range excludes the top value, so tips 1 to 14 match the cases in
                // LoadingUI.SetTips.
                curTip = Random.Range(1, 15);
                _loadingUI.SetTips(curTip);
            }
            else
            {
                _loadingUI.NoTipUIOn();
            }
        }

        SetLoadProgress(initialProgress);
        // Kept across the load so the bar stays visible into the new scene.
        DontDestroyOnLoad(curLoadingUI);
        //如果不存在，则为登录界面，则进度条直接加载满
        if (string.IsNullOrEmpty(sceneName))
        {
            SetLoadProgress(endProgress);
            return;
        }
        if (blackMaskOn)
        {
            StartCoroutine(AsyncLoadScene(sceneName, 0.6f));
        }
        else
        {
            StartCoroutine(AsyncLoadScene(sceneName, 0.1f));
        }
    }


    public void SetLoadProgress(float progress)
    {
        if (curLoadingUI)
        {
            _loadingUI.SetLoadProgess(progress);
        }
    }

    public void DestroyLoadingUI()
    {
        AudioListener.pause = SettingManager.SharedInstance.Sound;
        if (curLoadingUI != null)
        {
            Destroy(curLoadingUI);
        }
    }
}
