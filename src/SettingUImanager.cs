/*
 * Drives the settings panel: it shows the player's profile and progress, wires each toggle button
 * to a SettingManager method, and sets the toggle sprites from the stored settings once in Start.
 * RefreshInfomation runs on every enable and again whenever SettingManager raises ChangeIconEvent,
 * which is subscribed in Start and removed in OnDestroy. Closing the panel deactivates it and
 * writes the settings locally.
 */
using UnityEngine;
using System;

public class SettingUImanager : MonoBehaviour {

    //关闭按钮
    [SerializeField]
    private GameObject Closebutton;
    [SerializeField]
    private GameObject SettingUIManager;
    //更改头像按钮
    [SerializeField]
    private GameObject ChangeHeroHeadButton;
    //更改头像
    [SerializeField]
    private GameObject Changeherohead;
    //修改昵称
    [SerializeField]
    private GameObject ChangeName;
    //修改昵称框
    [SerializeField]
    private GameObject ChangeNameBg;
    //用户名字
    [SerializeField]
    private UILabel Name;
    //用户等级
    [SerializeField]
    private UILabel Level;
    //用户头像
    [SerializeField]
    private UISprite heroHead;
    //关卡完成度
    [SerializeField]
    private UILabel StageComplete;
    //英雄达成度
    [SerializeField]
    private UILabel HeroComplete;
    //无尽模式最大层数
    [SerializeField]
    private UILabel EndlessHighScore;
    //异兽达成度
    [SerializeField]
    private UILabel PetComplete;
    //经验条
    [SerializeField]
    private GameObject UserExpSlice;
    [SerializeField]
    private UILabel UserExp;
    [SerializeField]
    private UILabel ID;
    [SerializeField]
    private GameObject Quality;
    //声音

    [SerializeField]
    private GameObject Sound;

    [SerializeField]
    private GameObject Apple;

    [SerializeField]
    private GameObject System;

    [SerializeField]
    private GameObject ControlModel;

    [SerializeField]
    private GameObject HideButton;

    /// <summary>
    /// Awake runs once per component before Start and OnEnable, so PlaySound is called a single
    /// time when the panel first loads.
    /// </summary>
    void Awake() {
        SettingManager.SharedInstance.PlaySound();
        
    }

    void Start () {
        //添加关闭按钮
        UIEventListener.Get(Closebutton).onClick += CloseSettingUI;
        //添加修改头像按钮
        UIEventListener.Get(ChangeHeroHeadButton).onClick += OpenHeroHeadChange;
        // Keeps the profile current when the head icon changes while the panel exists; OnDestroy
        // removes this handler so the shared manager stops calling this panel.
        SettingManager.SharedInstance.ChangeIconEvent += RefreshInfomation;
        //更改昵称
        UIEventListener.Get(ChangeName).onClick += ChangeNamegameobj => {
            ChangeNameBg.gameObject.SetActive(true);
        };
        //视频质量
        UIEventListener.Get(Quality).onClick += game => {
            SettingManager.SharedInstance.ChangeQuality();
        };
        //声音
        UIEventListener.Get(Sound).onClick += game => {
            SettingManager.SharedInstance.ChangeSound();
        };
        //苹果
        UIEventListener.Get(Apple).onClick += game => {
            SettingManager.SharedInstance.ChangeApple();
        };
        //兼容系统
        UIEventListener.Get(System).onClick += game => {
            SettingManager.SharedInstance.ChangeSystem();
        };
        //控制模式
        UIEventListener.Get(ControlModel).onClick += game => {
            SettingManager.SharedInstance.ChangeControlModel();
        };

        UIEventListener.Get(HideButton).onClick += game => {
            SettingManager.SharedInstance.ChangeHideButton();
        };
        //初始化
        InitialSettingUI();
    }
    /// <summary>
    /// Runs every time the panel is shown, so stats and scale reflect current data; on first
    /// activation it runs before Start, so stats are filled before the buttons are wired.
    /// </summary>
    void OnEnable() {
        //刷新信息
        RefreshInfomation();
        UIScale();
    }
    /// <summary>
    /// The null check skips unsubscribing when the shared manager no longer exists.
    /// </summary>
    void OnDestroy() {
        if(SettingManager.SharedInstance != null) {
            SettingManager.SharedInstance.ChangeIconEvent -= RefreshInfomation;
        }
    }
    void Update () {
	}
    //关闭面板
    void CloseSettingUI(GameObject game) {
        this.gameObject.SetActive(false);

        // Settings changed through the toggles are written locally here, once the panel is closed.
        SettingManager.SharedInstance.SavedataToLocal();
    }
    void OpenHeroHeadChange(GameObject game) {
        Changeherohead.SetActive(true);
    }
    void QuitChangeHead(GameObject game) {
        Changeherohead.SetActive(false);
        ServerDataManager.SharedInstance.SaveGameData();
    }
    void RefreshInfomation() {

        float CurrentExp =  User.Me.CurrentExp;
        // The table is indexed by the current level, so it needs an entry for every reachable
        // level.
        float LevelupExp = LevelUpData.LevelUpTable[User.Me.CurrentLevel];
        Name.GetComponent<UILabel>().text = User.Me.UserName;
        Level.GetComponent<UILabel>().text = User.Me.CurrentLevel.ToString();
        heroHead.spriteName = HeroUIUtil.GetHeadSpriteName(User.Me.HeadIconID);
        // The "0" format prints no decimal places, rounding any fraction, so 12.6 shows as "13".
        EndlessHighScore.text = User.Me.EndlessModeHighScore.ToString("0");
        // CurrentStage minus one counts cleared stages against a fixed 80, so CurrentStage 11
        // shows "10/80".
        StageComplete.text = (StageManager.SharedInstance.CurrentStage - 1).ToString() + "/" + 80;
        HeroComplete.text = (HeroManager.SharedInstance.GetSortedHeroList(false).Count).ToString() + "/" + HeroManager.SharedInstance.AllHeroInfo.Count.ToString();
        PetComplete.text = PetManager.SharedInstance.UnlockedPetNumber.ToString() + "/" + PetManager.SharedInstance.AllPetInfo.Count.ToString();
        UserExp.text = CurrentExp.ToString() + "/" + LevelupExp.ToString();
        // Both values are floats, so the fraction is not truncated: 150 of 600 gives 0.25.
        UserExpSlice.GetComponent<UISlider>().value = CurrentExp / LevelupExp;
        ID.text = User.Me.UserID.ToString();
        
    }
    //初始化调用
    public void InitialSettingUI() {
        // normalSprite is set along with spriteName because UIButton restores normalSprite when it
        // returns to its normal state.
        Quality.GetComponent<UISprite>().spriteName = SettingManager.SharedInstance.Quality ? "UI_m_1_2" : "UI_m_1_1";
        Quality.GetComponent<UIButton>().normalSprite = SettingManager.SharedInstance.Quality ? "UI_m_1_2" : "UI_m_1_1";

        Sound.GetComponent<UISprite>().spriteName = SettingManager.SharedInstance.Sound ? "UI_m_1_2" : "UI_m_1_1";
        Sound.GetComponent<UIButton>().normalSprite = SettingManager.SharedInstance.Sound ? "UI_m_1_2" : "UI_m_1_1";

        Apple.GetComponent<UISprite>().spriteName = SettingManager.SharedInstance.Apple ? "UI_m_1_2" : "UI_m_1_1";
        Apple.GetComponent<UIButton>().normalSprite = SettingManager.SharedInstance.Apple ? "UI_m_1_2" : "UI_m_1_1";

        System.GetComponent<UISprite>().spriteName = SettingManager.SharedInstance.System ? "UI_m_1_2" : "UI_m_1_1";
        System.GetComponent<UIButton>().normalSprite = SettingManager.SharedInstance.System ? "UI_m_1_2" : "UI_m_1_1";

        // HideButton uses the inverted mapping, where true shows "UI_m_1_1", unlike the toggles
        // above.
        HideButton.GetComponent<UISprite>().spriteName = SettingManager.SharedInstance.HideButton? "UI_m_1_1" : "UI_m_1_2";
        HideButton.GetComponent<UIButton>().normalSprite = SettingManager.SharedInstance.HideButton ? "UI_m_1_1" : "UI_m_1_2";

        // ControlModel uses its own sprite pair, "UI_m_2_1" for false and "UI_m_2_2" for true.
        ControlModel.GetComponent<UISprite>().spriteName = SettingManager.SharedInstance.ControlModel ? "UI_m_2_2" : "UI_m_2_1";
        ControlModel.GetComponent<UIButton>().normalSprite = SettingManager.SharedInstance.ControlModel ? "UI_m_2_2" : "UI_m_2_1";
    }

    //UIScale
    private void UIScale() {
        float f = UIHelper.GetAdjustValue(1f, 0.8f);
        // The factor from UIHelper is applied equally on all three axes, so the panel keeps its
        // proportions.
        transform.localScale = new Vector3(f, f, f);
    }

    
}
