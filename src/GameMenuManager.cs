/*
 * Runs the in-game HUD and the result screens for one run. Each frame, once
 * GameStateManager.gameStarted is set, Update reads the princess's x position as distance, copies
 * the accumulated score into labels, shows the stand hint and counts down a pending reborn offer.
 * Pause and resume work through Time.timeScale, with a countdown timed in real seconds. At the end
 * of a run, level mode shows a die menu or a victory screen with stars and loot, while endless
 * mode offers paid reborns before an end menu with score-based loot. The end screens credit
 * rewards to User.Me and set isShowExp, which makes Update drain totalExp into the exp bar.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameMenuManager : MonoBehaviour
{
    private static GameMenuManager instance;
    /// <summary>
    /// Returns the instance set in Awake. If accessed before Awake has run, it falls back to
    /// finding a GameObject named exactly "GameMenuManager". If none exists, GameObject.Find
    /// returns null and GetComponent throws.
    /// </summary>
    public static GameMenuManager SharedInstance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("GameMenuManager").GetComponent<GameMenuManager>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Parents that InitializeButtons moves jumpB and standB under when SettingManager.ControlModel
    /// is set.
    /// </summary>
    [SerializeField]
    private Transform BRAnchor;
    [SerializeField]
    private Transform BLAnchor;
    [SerializeField]
    private UILabel debugL;
    [SerializeField]
    private GameObject tutorialL;
    [SerializeField]
    private GameObject addFriendM;
    [SerializeField]
    private GameObject rankupM;
    [SerializeField]
    private GameObject warnUI;
    [SerializeField]
    private UILabel appleNeededL;


    [SerializeField]
    private GameObject standHint;


    [SerializeField]
    private GameObject taskUI;

    [SerializeField]
    private GameObject lackCryWarnM;

    [SerializeField]
    private GameObject pauseL;
    /// <summary>
    /// The label inside pauseL that ResumeGameProgress writes the 3-2-1 digits into.
    /// </summary>
    [SerializeField]
    private UILabel _pauseL;

    [SerializeField]
    private GameObject bestS;

    [SerializeField]
    private GameObject musicOnB;
    [SerializeField]
    private GameObject musicOffB;


    [SerializeField]
    private GameObject standB;
    [SerializeField]
    private GameObject jumpB;


    [SerializeField]
    private GameObject heroHeads;

    [SerializeField]
    private GameObject endM;

    [SerializeField]
    private GameObject pauseM;
    [SerializeField]
    private GameObject pauseB;

    [SerializeField]
    private GameObject scoreInfo;

    [SerializeField]
    private UILabel scoreL;


    /// <summary>
    /// Overwritten from score2 by RefreshScore on every frame until victory, so values written here
    /// from outside do not last while the run is active.
    /// </summary>
    public ObscuredFloat score = 0;
    private ObscuredFloat score1 = 0;
    /// <summary>
    /// Running total of AddScore calls, already scaled by GameStateManager.scoreRate; RefreshScore
    /// copies it into score.
    /// </summary>
    private ObscuredFloat score2 = 0;

    private GameObject princess;
    /// <summary>
    /// Equals the princess's world x position; Update refreshes it only until victory.
    /// </summary>
    private float dis = 0;
    [SerializeField]
    private UILabel disL;
    [SerializeField]
    private UILabel end_disL;
    [SerializeField]
    private UILabel end_scoreL;
    [SerializeField]
    private UILabel end_levelL;
    [SerializeField]
    private UILabel end_goldL;
    [SerializeField]
    private UILabel end_killL;
    [SerializeField]
    private UILabel end_expL;
    [SerializeField]
    private UISprite expBar;
    [SerializeField]
    private GameObject blackMask;
    /// <summary>
    /// Stays 0 until ShowLevelModeBonus reads the next stage's MedalCost. It also stays 0 when
    /// there is no next stage.
    /// </summary>
    int appleForNextLevel = 0;
    /// <summary>
    /// Snapshot of the player's level, progress and level requirement, taken in InitializeData. The
    /// exp animation in Update then advances these values locally.
    /// </summary>
    int curLv;
    float restExp;
    /// <summary>
    /// Exp needed to fill the bar at curLv, read from LevelUpData.LevelUpTable. Its value is 0
    /// until InitializeData runs outside test mode.
    /// </summary>
    int levelExp;


    bool isVictory = false;
    int killCount = 0;
    /// <summary>
    /// Exp to award for the run. Level mode takes it from the stage (or a fixed value in test
    /// mode), and endless mode from GetEndlessModeBonus. The exp animation counts it down toward
    /// zero.
    /// </summary>
    float totalExp = 0;
    /// <summary>
    /// Endless-mode gold gathered through AddGold. Level mode awards goldBonus instead.
    /// </summary>
    ObscuredFloat totalGolds = 0;
    int goldBonus = 500;
    bool isShowExp = false;
    /// <summary>
    /// Exp per second drained by the Update animation. The end screens set it so the animation
    /// lasts at most about three seconds.
    /// </summary>
    float addExp;
    float curExp;
    public bool gamePaused = false;
    /// <summary>
    /// Set once by StartRun. Until then Update returns early, so distance, score and reborn logic
    /// do not run.
    /// </summary>
    bool isIni = false;
    bool showStandHint = false;

    /// <summary>
    /// Set true only in Start, for stage 1 while its tutorial tag is unfinished.
    /// </summary>
    public bool skillTutorialOn = false;
    /// <summary>
    /// While true, PauseGame refuses to pause.
    /// </summary>
    public bool isPlayingAction = false;




    /// <summary>
    /// Medal cost that ReloadLevel checks and spends to replay endless mode; ShowEndM also displays
    /// it.
    /// </summary>
    private int endlessAppleNeededNum = 1;
    [SerializeField]
    private GameObject endButtons;
    int curStar = 0;
    /// <summary>
    /// Star rating from 1 to 3, decided in ShowVictoryM and sent to PassStage.
    /// </summary>
    int starNum = 0;
    /// <summary>
    /// Left unset in test mode and for level -1, because InitializeData looks up a stage only for
    /// other IDs.
    /// </summary>
    StageInfo _curStageInfo;
    [SerializeField]
    private GameObject star1;
    [SerializeField]
    private GameObject star2;
    [SerializeField]
    private GameObject star3;
    /// <summary>
    /// Loot chosen for the run. The end screens credit every entry to the user and then spawn one
    /// display item per entry.
    /// </summary>
    private List<EquipmentInfo> equipBonusResult = new List<EquipmentInfo>();
    private Dictionary<SoulStoneInfo, int> soulstoneBonusResult = new Dictionary<SoulStoneInfo, int>();
    /// <summary>
    /// Artifact ID mapped to the number of pieces awarded.
    /// </summary>
    private Dictionary<int, int> artifactBonusResult = new Dictionary<int, int>();




    [SerializeField]
    private GameObject equipmentBonusItem;
    [SerializeField]
    private GameObject soulstoneBonusItem;
    [SerializeField]
    private GameObject artifactBonusItem;
    [SerializeField]
    Transform bonusItemBoard;
    [SerializeField]
    private GameObject dieM;
    [SerializeField]
    private UILabel die_levelL;
    [SerializeField]
    private UILabel die_goldL;
    [SerializeField]
    private UILabel die_expL;
    [SerializeField]
    private UISprite die_expBar;
    /// <summary>
    /// Seconds left on the current reborn offer. Update counts it down from rebornCD only while
    /// isReborn is set.
    /// </summary>
    float rCD = 0;
    bool isReborn = false;
    /// <summary>
    /// Number of reborn offers made in this run. Die allows an offer only while the count is 0 or
    /// 1.
    /// </summary>
    int rebornCount = 0;
    float rebornCD = 2.5f;
    /// <summary>
    /// Diamond cost that Reborn charges. InitializeData recomputes it from
    /// GameSceneSetting.RebornPrice outside test mode.
    /// </summary>
    int rebornPrice = 6;
    [SerializeField]
    private UILabel rebornPriceL;
    [SerializeField]
    private UILabel rebornCountL;
    [SerializeField]
    private UILabel reborn_scoreL;
    [SerializeField]
    private GameObject rebornM;
    [SerializeField]
    private UISprite rebornBar;
    /// <summary>
    /// For level IDs below 1, and for stage 1 until its "Stage1" tutorial tag is finished, the jump
    /// and stand buttons start hidden. Only positive level IDs report a level begin to analytics.
    /// </summary>
    void Start()
    {
        if (GameStateManager.curGameMode == GameMode.LevelMode)
        {
            if (LevelModeResourceManager.levelID < 1)
            {
                this.HideJumpB();
                this.HideStandB();
            }
            if (LevelModeResourceManager.levelID == 1 &&
                (!TutorialManager.SharedInstance.FinishedTutorialTags.Contains("Stage1")))
            {
                this.HideJumpB();
                this.HideStandB();
                skillTutorialOn = true;
            }
            if (LevelModeResourceManager.levelID > 0)
            {
                DataAnalysisManager.SharedInstance.OnLevelBegin(LevelModeResourceManager.levelID);
            }
        }

        InitializeData();
    }


    void Awake()
    {
        // Registers this component so SharedInstance needs no scene search while it exists.
        instance = this;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Pauses when the app goes to the background. PauseGame's own guards may still refuse, for
        // example before the run starts or after victory.
        if (pauseStatus)
        {
            PauseGame(null);
        }

    }

    /// <summary>
    /// Sets the rewards and monster level for level mode. Test mode uses fixed values, and level -1
    /// uses monster level -4 with no rewards. Any other ID is looked up in StageManager.AllStages,
    /// and that lookup assumes the ID exists. Outside test mode it also snapshots the player's exp
    /// state and the music setting.
    /// </summary>
    void InitializeData()
    {
        if (GameStateManager.curGameMode == GameMode.LevelMode)
        {
            if (GameStateManager.isTest)
            {
                goldBonus = 500;
                totalExp = 10;
            }
            else
                if (LevelModeResourceManager.levelID == -1)
                {
                    GameStateManager.monsterLevel = -4;
                    goldBonus = 0;
                    totalExp = 0;
                }
                else
                {
                    _curStageInfo = StageManager.SharedInstance.AllStages[LevelModeResourceManager.levelID];
                    GameStateManager.monsterLevel = _curStageInfo.StageMonsterLevel;
                    goldBonus = _curStageInfo.GoldGet;
                    totalExp = _curStageInfo.ExpGet;
                }


        }

        if (!GameStateManager.isTest)
        {
            // The result is truncated toward zero. For example, a base price of 6 at rate 1.5
            // gives 9, and at rate 0.75 gives 4.5, which becomes 4.
            this.rebornPrice = (int)(GameSceneSetting.RebornPrice * GameStateManager.rebornPriceRate);
            score = 0;
            scoreL.text = ((int)((float)score)).ToString();
            curExp = User.Me.TotalExp;
            curLv = User.Me.CurrentLevel;
            restExp = User.Me.CurrentExp;
            // The requirement for the player's current level. The exp bar fill is restExp divided
            // by this value.
            levelExp = LevelUpData.LevelUpTable[User.Me.CurrentLevel];
            Debuger.Log("totalExp=" + totalExp + "restExp=" + restExp + "levelExp=" + levelExp);
            this.IniMusic();

        }

        // Custom button placement applies only in level mode with a positive ID, and not on stage
        // 1 while its tutorial is unfinished. Endless mode never reaches InitializeButtons from
        // here.
        if (GameStateManager.curGameMode == GameMode.LevelMode &&
            LevelModeResourceManager.levelID > 0)
        {
            if (LevelModeResourceManager.levelID == 1 &&
                (!TutorialManager.SharedInstance.FinishedTutorialTags.Contains("Stage1")))
            {

            }
            else
            {
                this.InitializeButtons();
            }
        }
    }



    /// <summary>
    /// Runs once from Update when the game starts. It caches the princess object that distance is
    /// read from and starts a random background track.
    /// </summary>
    void StartRun()
    {
        isIni = true;
        princess = GameRefrenceManager.SharedInstance.GetRefrence("Princess").gameObject;

        this.StartBGM();
    }

    // Update is called once per frame
    void Update()
    {
        // Update does nothing until the scene sets gameStarted. The first frame after that calls
        // StartRun.
        if (!isIni && GameStateManager.gameStarted)
        {
            StartRun();
        }

        if (!isIni)
        {
            return;
        }

        if (showStandHint)
        {
            // The hint is visible while the team is not standing. The activeSelf checks avoid
            // calling SetActive again on an object that is already in the wanted state.
            if (Princess._teamState != Princess.TeamState.Stand)
            {
                if (this.standHint.activeSelf == false)
                {
                    NGUITools.SetActive(this.standHint, true);
                }
            }
            else
            {
                if (this.standHint.activeSelf)
                {
                    NGUITools.SetActive(this.standHint, false);
                }
            }
        }

        // After victory, distance, score and the reborn countdown all stop. The princess check
        // relies on Unity's null test for a missing or destroyed object.
        if (!isVictory && princess)
        {
            dis = 1 * princess.transform.position.x;
            // The label truncates toward zero, so 123.9 shows as 123 and -0.5 shows as 0.
            disL.text = ((int)dis).ToString();

            score1 = (10 * dis);
            RefreshScore();

            // The reborn offer drains over rebornCD seconds of scaled time. For example, 1.25 s
            // left of 2.5 gives a bar fill of 0.5. If it reaches zero without Reborn being
            // pressed, the endless end menu opens and the bar is hidden.
            if (isReborn)
            {
                if (rCD > 0)
                {
                    rCD -= Time.deltaTime;
                    this.rebornBar.fillAmount = rCD / rebornCD;
                }
                else
                {
                    isReborn = false;
                    this.ShowEndM();
                    this.rebornBar.alpha = 0;
                }
            }
        }

        // Each frame moves addExp × deltaTime from totalExp into curExp and restExp. For example,
        // at 10 exp/s and 0.02 s per frame, 0.2 exp moves each frame. The last step can push
        // totalExp slightly below zero, and the next frame then stops the sound and the animation.
        if (isShowExp)
        {
            if (totalExp > 0)
            {
                totalExp -= addExp * Time.deltaTime;
                curExp += addExp * Time.deltaTime;
                restExp += addExp * Time.deltaTime;

                // The level is recomputed from the truncated running total. When it rises, restExp
                // restarts at 0 for the new level, so the exp beyond the threshold in that frame
                // is not carried into the bar.
                int totalLV = LevelUpData.GetLevelByTotalExp((int)curExp);
                if (totalLV > curLv)
                {
                    curLv = totalLV;
                    this.end_levelL.text = "Lv: " + curLv.ToString();
                    GameSoundManager.SharedInstance.GetSound("lvups").Play();
                    restExp = 0;
                }
                // Read again each frame because curLv may have changed just above.
                levelExp = LevelUpData.LevelUpTable[curLv];
                float expbarlerp = restExp / (float)levelExp;
                expBar.fillAmount = expbarlerp;


            }
            else
            {
                GameSoundManager.SharedInstance.GetSound("exps").Stop();
                this.isShowExp = false;
            }
        }
    }


    /// <summary>
    /// With ControlModel set, jump moves to the bottom-left anchor and stand to the bottom-right,
    /// each 180 units in from its corner and 165 up. HideButton lowers the alpha to 0.01, so the
    /// buttons stay active and keep their colliders while being nearly invisible.
    /// </summary>
    void InitializeButtons()
    {
        if (SettingManager.SharedInstance.ControlModel)
        {
            this.jumpB.transform.parent = BLAnchor;
            this.jumpB.transform.localPosition = new Vector3(180, 165, 0);
            this.standB.transform.parent = BRAnchor;
            this.standB.transform.localPosition = new Vector3(-180, 165, 0);
        }

        if (SettingManager.SharedInstance.HideButton)
        {
            this.jumpB.GetComponent<UISprite>().alpha = 0.01f;
            this.standB.GetComponent<UISprite>().alpha = 0.01f;
        }
    }

    /// <summary>
    /// A Sound setting of true leads to MusicOff, and false leads to MusicOn. This component's own
    /// object is passed only to fill the button parameter, which neither handler reads.
    /// </summary>
    void IniMusic()
    {
        if (!SettingManager.SharedInstance.Sound)
        {
            this.MusicOn(this.gameObject);
        }
        else
        {
            this.MusicOff(this.gameObject);
        }
    }

    /// <summary>
    /// AudioListener.pause is global, so this unmutes every sound in the scene. The stored setting
    /// becomes false, matching IniMusic's mapping.
    /// </summary>
    public void MusicOn(GameObject button)
    {
        NGUITools.SetActive(musicOffB, true);
        NGUITools.SetActive(musicOnB, false);
        AudioListener.pause = false;

        SettingManager.SharedInstance.SettingSound(false);
    }

    public void MusicOff(GameObject button)
    {
        NGUITools.SetActive(musicOffB, false);
        NGUITools.SetActive(musicOnB, true);
        AudioListener.pause = true;

        SettingManager.SharedInstance.SettingSound(true);
    }

    /// <summary>
    /// Each guard returns silently. Pausing is refused before the run starts, during a super skill,
    /// when already paused, after victory, while the princess is dead, on negative level IDs, when
    /// time is already frozen by other code, and while an action plays.
    /// </summary>
    public void PauseGame(GameObject button)
    {
        if (!GameStateManager.gameStarted)
        {
            return;
        }

        if (GameStateManager.isPlayingSuperSkill)
        {
            return;
        }

        if (gamePaused || isVictory)
        {
            return;
        }

        if (Princess.SharedInstance.isDie)
        {
            return;
        }

        if (GameStateManager.curGameMode == GameMode.LevelMode && LevelModeResourceManager.levelID < 0)
        {
            return;
        }

        if (Time.timeScale == 0)
        {
            return;
        }

        if (this.isPlayingAction)
        {
            return;
        }

        // The control colliders are disabled so taps cannot reach jump or stand while time is
        // frozen. ResumeGameProgress turns them back on.
        standB.GetComponent<Collider>().enabled = false;
        jumpB.GetComponent<Collider>().enabled = false;

        // A time scale of 0 freezes deltaTime, Invoke delays and WaitForSeconds across the scene
        // until ResumeGameProgress sets it back to 1.
        Time.timeScale = 0;
        gamePaused = true;


        NGUITools.SetActive(pauseM, true);
    }

    /// <summary>
    /// gamePaused stays true until the countdown ends. Meanwhile PauseGame, ShowVictoryM, ShowEndM
    /// and Reborn all return early.
    /// </summary>
    public void ResumeGame(GameObject button)
    {

        NGUITools.SetActive(pauseM, false);
        StartCoroutine("ResumeGameProgress");

    }

    /// <summary>
    /// Shows 3, 2 and 1 for one real second each. It measures with realtimeSinceStartup because
    /// Time.timeScale is 0, so WaitForSeconds would never finish. Yielding 0 waits one frame.
    /// </summary>
    IEnumerator ResumeGameProgress()
    {
        _pauseL.text = "3";
        NGUITools.SetActive(pauseL, true);

        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + 1)
        {
            yield return 0;
        }

        _pauseL.text = "2";
        start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + 1)
        {
            yield return 0;
        }
        _pauseL.text = "1";

        start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + 1)
        {
            yield return 0;
        }



        NGUITools.SetActive(pauseL, false);

        standB.GetComponent<Collider>().enabled = true;
        jumpB.GetComponent<Collider>().enabled = true;
        Time.timeScale = 1;
        gamePaused = false;
    }

    public void ResetGame(GameObject button)
    {
        // Time scale must be restored first, because Invoke counts scaled time and would never
        // fire at scale 0.
        Time.timeScale = 1;
        Invoke("ResetGame2", 0.1f);
    }



    private void ResetGame2()
    {
    }

    public void ShowDebugInfo(string info)
    {
        this.debugL.text = info;
    }
    /// <summary>
    /// Level mode and the level editor open the die menu after 1 s. Other modes offer a reborn on
    /// the first two deaths, while rebornCount is 0 and then 1, since StartReborn increments it. On
    /// the third death the count is 2 and the end menu opens instead.
    /// </summary>
    public void Die()
    {
        GameStateManager.heroReady = false;
        this.DisableControlButtons();
        if ((GameStateManager.SharedInstance.gameMode == GameMode.LevelMode) || (GameStateManager.SharedInstance.gameMode == GameMode.LevelEditor))
        {
            Invoke("ShowDieM", 1);
        }
        else
        {
            if (this.rebornCount > 1)
            {
                Invoke("ShowEndM", 1);
            }
            else
            {
                Invoke("StartReborn", 1);
            }
        }
    }

    /// <summary>
    /// Hides the HUD and control buttons, plus the task panel in endless mode. For level -1 it also
    /// destroys the active GameObject named "StandB", so EnableControlButtons cannot bring that
    /// object back.
    /// </summary>
    public void DisableControlButtons()
    {
        NGUITools.SetActive(pauseB, false);
        NGUITools.SetActive(scoreInfo, false);
        NGUITools.SetActive(jumpB, false);
        NGUITools.SetActive(standB, false);
        NGUITools.SetActive(this.heroHeads, false);
        NGUITools.SetActive(this.scoreInfo, false);
        if (GameStateManager.curGameMode == GameMode.EndlessMode)
        {
            NGUITools.SetActive(this.taskUI, false);
        }
        if (LevelModeResourceManager.levelID == -1)
        {
            Destroy(GameObject.Find("StandB"));
        }
    }

    /// <summary>
    /// The reverse of DisableControlButtons. Reborn uses it to restore the HUD for the resumed run.
    /// </summary>
    public void EnableControlButtons()
    {
        NGUITools.SetActive(pauseB, true);
        NGUITools.SetActive(scoreInfo, true);
        NGUITools.SetActive(jumpB, true);
        NGUITools.SetActive(standB, true);
        NGUITools.SetActive(this.heroHeads, true);
        NGUITools.SetActive(this.scoreInfo, true);
        if (GameStateManager.curGameMode == GameMode.EndlessMode)
        {
            NGUITools.SetActive(this.taskUI, true);
        }
    }



    public void EnableControlCollider()
    {
        standB.GetComponent<Collider>().enabled = true;
        jumpB.GetComponent<Collider>().enabled = true;
    }

    /// <summary>
    /// Besides blocking taps on jump and stand, this tells the princess to return to normal
    /// formation.
    /// </summary>
    public void DisableControlCollider()
    {
        standB.GetComponent<Collider>().enabled = false;
        jumpB.GetComponent<Collider>().enabled = false;
        Princess.SharedInstance.CallNormalFomation();
    }

    public void ShowBlackMask()
    {
        // Plays the alpha tween forward to show the mask; HideBlackMask plays the same tween in
        // reverse.
        this.blackMask.GetComponent<TweenAlpha>().Play(true);
    }

    public void HideBlackMask()
    {
        this.blackMask.GetComponent<TweenAlpha>().Play(false);
    }

    public void ShowJumpB()
    {
        NGUITools.SetActive(this.jumpB, true);
    }

    public void ShowStandB()
    {
        NGUITools.SetActive(this.standB, true);
    }

    public void HideJumpB()
    {
        NGUITools.SetActive(jumpB, false);
    }

    public void HideStandB()
    {
        NGUITools.SetActive(standB, false);
    }
    /// <summary>
    /// Only sets the flag; Update then shows or hides the hint each frame from the team state.
    /// </summary>
    public void ShowStandHint()
    {
        this.showStandHint = true;
    }

    public void StopStandHint()
    {
        // The object is hidden right away because Update stops managing it once the flag is
        // cleared.
        this.showStandHint = false;
        NGUITools.SetActive(this.standHint, false);
    }

    /// <summary>
    /// Each call clones the warnUI template as a sibling, centred at unit scale, so several
    /// warnings can be on screen at once. The template itself is left unchanged.
    /// </summary>
    public void ShowBossWarnUI()
    {
        GameObject obj = (GameObject)Instantiate(warnUI);
        obj.transform.parent = this.warnUI.transform.parent;
        obj.transform.localPosition = new Vector3(0, 0, 0);
        obj.transform.localScale = new Vector3(1, 1, 1);
        obj.SetActive(true);
    }

    public void ShowTutorialLabel(string context)
    {
        this.tutorialL.GetComponent<UILabel>().text = context;
        NGUITools.SetActive(this.tutorialL, true);
        // The tween is reset before playing, so each new text slides in from the start again.
        this.tutorialL.GetComponent<TweenPosition>().ResetToBeginning();
        this.tutorialL.GetComponent<TweenPosition>().PlayForward();
    }

    public void HideTutorialLabel()
    {
        NGUITools.SetActive(this.tutorialL, false);
    }


    /// <summary>
    /// Endless mode checks and spends endlessAppleNeededNum medals before reloading the current
    /// scene. Level mode only checks the stage's MedalCost. In the code here, level-mode medals are
    /// spent when ShowLevelModeBonus credits a victory. Stage 1 with its tutorial unfinished goes
    /// back to the menu instead.
    /// </summary>
    public void ReloadLevel(GameObject button)
    {


        if (GameStateManager.curGameMode == GameMode.EndlessMode)
        {
            if (User.Me.CurrentMedal >= endlessAppleNeededNum)
            {
                User.Me.CostMedal(endlessAppleNeededNum, false);
                this.StopBGM();
                LoadSceneManager.SharedInstance.StartLoadScene(Application.loadedLevelName, 0, 0.05f, true, false);

            }
            else
            {
                MessageBox.SharedInstance.ShowShortMessage("体力不足!");
            }
        }
        else
            if (GameStateManager.curGameMode == GameMode.LevelMode)
            {
                if (LevelModeResourceManager.levelID == 1 &&
                    (!TutorialManager.SharedInstance.FinishedTutorialTags.Contains("Stage1")))
                {
                    this.BackToMenu(null);
                    return;
                }
                if (User.Me.CurrentMedal >= StageManager.SharedInstance.AllStages[LevelModeResourceManager.levelID].MedalCost)
                {
                    this.StopBGM();
                    LoadSceneManager.SharedInstance.StartLoadScene(Application.loadedLevelName, 0, 0.05f, true, false);

                }
                else
                {
                    MessageBox.SharedInstance.ShowShortMessage("体力不足!");
                }
            }
    }

    /// <summary>
    /// Time scale is restored because this can be reached from the pause menu at scale 0. A
    /// level-mode exit while paused is reported to analytics as a failed level.
    /// </summary>
    public void BackToMenu(GameObject button)
    {
        this.StopBGM();

        Time.timeScale = 1;
        GameStateManager.isGameScene = false;
        GameStateManager.isGamePlaying = false;
        LoadSceneManager.SharedInstance.StartLoadScene("NewMainMenu", 0, 0.55f, true, false);

        if (GameStateManager.curGameMode == GameMode.LevelMode &&
            gamePaused
            )
        {
            DataAnalysisManager.SharedInstance.OnLevelFailed(LevelModeResourceManager.levelID, "用户退出");
        }

    }

    /// <summary>
    /// At level ID 80 it returns to the menu instead of advancing. Otherwise it checks medals
    /// against appleForNextLevel without spending them, then loads the level mode scene with the
    /// incremented ID.
    /// </summary>
    public void LoadNextLevel(GameObject button)
    {
        this.StopBGM();

        if (LevelModeResourceManager.levelID == 80)
        {
            this.BackToMenu(null);
            return;
        }
        if (User.Me.CurrentMedal >= this.appleForNextLevel)
        {
            LevelModeResourceManager.levelID += 1;
            LoadSceneManager.SharedInstance.StartLoadScene("LevelModeScene", 0, 0.05f, true, false);

        }
        else
        {
            MessageBox.SharedInstance.ShowShortMessage("体力不足!");
        }
    }

    /// <summary>
    /// On a level-mode death, only the kill count is credited before saving. Gold, exp and loot are
    /// not awarded.
    /// </summary>
    private void ShowDieM()
    {
        Debuger.Log("ShowDieM");
        this.StopBGM();

        User.Me.AddMonsterKillNumber(this.killCount);
        ServerDataManager.SharedInstance.SaveGameData();
        NGUITools.SetActive(dieM, true);
        GameStateManager.isGamePlaying = false;
        GameStateManager.levelModeFailed = true;
        DataAnalysisManager.SharedInstance.OnLevelFailed(LevelModeResourceManager.levelID, "死亡");
    }


    /// <summary>
    /// Setting isVictory stops Update's distance, score and reborn logic and blocks PauseGame. The
    /// result screen follows after 2 s of scaled time. If the game is paused when that delay ends,
    /// ShowVictoryM returns without showing anything.
    /// </summary>
    public void Victory()
    {
        this.isVictory = true;
        this.StopBGM();
        GameSoundManager.SharedInstance.GetSound("vicbgm").Play();
        this.DisableControlButtons();
        if (princess)
        {
            Instantiate(GameFxManager.SharedInstance.GetGameFx("Fx_celebrate"), princess.transform.position + new Vector3(0, 5, 0), Quaternion.identity);
        }
        Invoke("ShowVictoryM", 2);


    }

    public void QuickVictory()
    {
        this.isVictory = true;
        this.StopBGM();
        GameSoundManager.SharedInstance.GetSound("vicbgm").Play();
        this.DisableControlButtons();
        if (princess)
        {
            Instantiate(GameFxManager.SharedInstance.GetGameFx("Fx_celebrate"), princess.transform.position + new Vector3(0, 5, 0), Quaternion.identity);
        }
        // Same as Victory, but the result screen follows after only 0.3 s.
        Invoke("ShowVictoryM", 0.3f);
    }

    void StartBGM()
    {
        // The integer form of Random.Range excludes its upper bound, so this plays GameBGM1,
        // GameBGM2 or GameBGM3.
        GameSoundManager.SharedInstance.GetSound("GameBGM" + UnityEngine.Random.Range(1, 4)).Play();
    }

    /// <summary>
    /// Checks all three tracks because StartBGM does not record which one it picked.
    /// </summary>
    void StopBGM()
    {
        if (GameSoundManager.SharedInstance.GetSound("GameBGM1").isPlaying)
        {
            GameSoundManager.SharedInstance.GetSound("GameBGM1").Stop();
        }
        if (GameSoundManager.SharedInstance.GetSound("GameBGM2").isPlaying)
        {
            GameSoundManager.SharedInstance.GetSound("GameBGM2").Stop();
        }
        if (GameSoundManager.SharedInstance.GetSound("GameBGM3").isPlaying)
        {
            GameSoundManager.SharedInstance.GetSound("GameBGM3").Stop();
        }
    }

    /// <summary>
    /// Test mode always gives 3 stars. Otherwise the base is 1 star, plus one for reaching the
    /// stage's score threshold and one for having at least the stage's required hero count.
    /// </summary>
    private void ShowVictoryM()
    {
        if (gamePaused) return;
        Debuger.Log("ShowVicM");
        this.end_goldL.text = this.goldBonus.ToString();
        this.end_scoreL.text = ((int)((float)score)).ToString();
        this.end_levelL.text = "Lv: " + curLv.ToString();
        this.expBar.fillAmount = restExp / (float)levelExp;
        NGUITools.SetActive(endM, true);
        GameStateManager.isGamePlaying = false;
        if (GameStateManager.isTest)
        {
            this.starNum = 3;
        }
        else
        {
            this.starNum = 1;
            if ((float)score >= StageManager.SharedInstance.AllStages[LevelModeResourceManager.levelID].ScoreNeededToGetStar)
            {
                starNum += 1;
            }
            if (GameHeroManager.SharedInstance.curHeroCount >= StageManager.SharedInstance.AllStages[LevelModeResourceManager.levelID].HeroNumNeededToGetStar)
            {
                this.starNum += 1;
            }
        }

        Debuger.Log("curStar=" + curStar + "starNum=" + starNum);

        // The exp animation runs at 10 exp/s unless that would take longer than 3 s. For example,
        // 90 exp gives totalExp/addExp = 9, which exceeds 3, so the rate becomes 30/s for 3 s.
        // With 20 exp, the rate stays at 10/s for 2 s.
        this.addExp = 10;
        this.end_expL.text = "+" + this.totalExp;
        if (totalExp / addExp > 3)
        {
            addExp = totalExp / 3;
        }
        // The rolled loot is gathered first. The tutorial branches below then clear it and
        // substitute fixed rewards with 3 stars.
        this.GetLevelBonus();
        // On level 5 with the "Equipment" tutorial unfinished, the reward is a copy of equipment
        // ID 1. On level 3 with the "Hero" tutorial unfinished, the reward is 20 of soul stone ID
        // 4.
        if (LevelModeResourceManager.levelID == 5 &&
            (!TutorialManager.SharedInstance.FinishedTutorialTags.Contains("Equipment")))
        {

            this.equipBonusResult.Clear();
            this.soulstoneBonusResult.Clear();
            EquipmentInfo e = EquipmentManager.SharedInstance.GetEquipmentInfoByID(1).Copy();
            this.equipBonusResult.Add(e);
            starNum = 3;
        }
        else
            if (LevelModeResourceManager.levelID == 3 &&
                (!TutorialManager.SharedInstance.FinishedTutorialTags.Contains("Hero")))
            {

                this.equipBonusResult.Clear();
                this.soulstoneBonusResult.Clear();
                SoulStoneInfo s = SoulStoneManager.SharedInstance.GetSoulStoneInfoByID(4);
                this.soulstoneBonusResult.Add(s, 20);
                starNum = 3;
            }

        StartCoroutine("ShowLevelModeBonus");
        DataAnalysisManager.SharedInstance.OnLevelCompleted(LevelModeResourceManager.levelID);
    }

    /// <summary>
    /// Replaces the equipment list and adds each possible soul stone with a count of 1.
    /// Dictionary.Add throws ArgumentException if the same SoulStoneInfo appears twice in soulLoot
    /// or is already in the dictionary.
    /// </summary>
    void GetLevelBonus()
    {
        this.equipBonusResult = StageManager.SharedInstance.GetPossibleEquip(this._curStageInfo);
        List<SoulStoneInfo> soulLoot = StageManager.SharedInstance.GetPossibleSoulStone(_curStageInfo);
        foreach (SoulStoneInfo s in soulLoot)
        {
            this.soulstoneBonusResult.Add(s, 1);
        }

    }

    /// <summary>
    /// Outside test mode, the code before the first yield runs inside StartCoroutine itself. So the
    /// rewards, medal cost, play count and stage pass are credited, with the full totalExp, before
    /// Update starts draining totalExp. The rest of the routine then reveals the stars, starts the
    /// exp bar, spawns the loot items and offers next steps.
    /// </summary>
    IEnumerator ShowLevelModeBonus()
    {
        if (!GameStateManager.isTest)
        {
            TaskManager.SharedInstance.SetFightDailyTask();
            foreach (SoulStoneInfo ss in this.soulstoneBonusResult.Keys)
            {
                User.Me.AddSoulStone(ss.SoulStoneID, this.soulstoneBonusResult[ss]);
            }
            foreach (EquipmentInfo e in this.equipBonusResult)
            {
                User.Me.AddNewEquipment(e);
            }



            User.Me.CostMedal(StageManager.SharedInstance.AllStages[LevelModeResourceManager.levelID].MedalCost, false);
            StageManager.SharedInstance.AllStages[LevelModeResourceManager.levelID].ConsumePlayTimes(1);
            User.Me.AddGold(this.goldBonus);
            User.Me.AddExp((int)totalExp);
            User.Me.AddMonsterKillNumber(this.killCount);
            // Checked before PassStage runs. Analytics receives the level only when it matches
            // StageManager.CurrentStage.
            if (StageManager.SharedInstance.CurrentStage == LevelModeResourceManager.levelID)
            {
                DataAnalysisManager.SharedInstance.SetLevel(LevelModeResourceManager.levelID);
            }
            StageManager.SharedInstance.PassStage(LevelModeResourceManager.levelID, starNum);

            // Shows a waiting state during the save. The same callback clears it on both success
            // and failure.
            ServerManager.SharedInstance.WaitingForServerResponce();
            System.Action callBack = () => { ServerManager.SharedInstance.CancelWaitingForResponce(); };
            ServerDataManager.SharedInstance.SaveGameData(callBack, callBack);

            DataAnalysisManager.SharedInstance.OnReward(goldBonus, "关卡模式金币奖励");
        }



        // WaitForSeconds uses scaled time, so pausing during this screen also stalls the reveal.
        yield return new WaitForSeconds(0.6f);

        // Stars appear one at a time, 0.6 s apart, with a 0.3 s pause after the last. A starNum
        // outside 1 to 3 shows no stars.
        switch (this.starNum)
        {
            case 1:
                star1.SendMessage("ShowStar");
                yield return new WaitForSeconds(0.3f);

                break;
            case 2:


                star1.SendMessage("ShowStar");
                yield return new WaitForSeconds(0.6f);

                star2.SendMessage("ShowStar");
                yield return new WaitForSeconds(0.3f);

                break;
            case 3:

                star1.SendMessage("ShowStar");
                yield return new WaitForSeconds(0.6f);

                star2.SendMessage("ShowStar");
                yield return new WaitForSeconds(0.6f);


                star3.SendMessage("ShowStar");
                yield return new WaitForSeconds(0.3f);

                break;
            default:
                break;
        }
        this.isShowExp = true;
        GameSoundManager.SharedInstance.GetSound("exps").Play();
        yield return new WaitForSeconds(1f);
        int curBonusCount = 0;
        foreach (SoulStoneInfo ssi in this.soulstoneBonusResult.Keys)
        {
            int id = ssi.SoulStoneID;
            GameObject obj = (GameObject)Instantiate(this.soulstoneBonusItem, this.bonusItemBoard.position, Quaternion.identity);
            obj.transform.parent = this.bonusItemBoard;
            obj.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            // Items fill from the right at 150-unit steps: x is 430, then 280, then 130, and so
            // on. Soul stones come first, then equipment, then artifacts.
            obj.transform.localPosition = new Vector3(430 - 150 * curBonusCount, 0, 0);
            obj.SetActive(true);
            obj.SendMessage("SetID", id);
            obj.SendMessage("SetNum", this.soulstoneBonusResult[ssi]);
            curBonusCount++;
            Instantiate(GameFxManager.SharedInstance.GetGameFx("Fx_baoxing"), obj.transform.position, Quaternion.identity);
            yield return new WaitForSeconds(0.5f);
        }
        foreach (EquipmentInfo e in this.equipBonusResult)
        {
            int id = e.EquipmentID;
            GameObject obj = (GameObject)Instantiate(this.equipmentBonusItem, this.bonusItemBoard.position, Quaternion.identity);
            obj.transform.parent = this.bonusItemBoard;
            obj.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            obj.transform.localPosition = new Vector3(430 - 150 * curBonusCount, 0, 0);
            obj.SetActive(true);
            obj.SendMessage("SetInfo", e);
            curBonusCount++;
            Instantiate(GameFxManager.SharedInstance.GetGameFx("Fx_baoxing"), obj.transform.position, Quaternion.identity);
            yield return new WaitForSeconds(0.5f);
        }
        foreach (int artID in this.artifactBonusResult.Keys)
        {
            GameObject obj = (GameObject)Instantiate(this.artifactBonusItem, this.bonusItemBoard.position, Quaternion.identity);
            obj.transform.parent = this.bonusItemBoard;
            obj.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            obj.transform.localPosition = new Vector3(430 - 150 * curBonusCount, 0, 0);
            obj.SetActive(true);
            obj.GetComponent<GetArtifact>().getartifact(ArtifactManager.SharedInstance.GetArtifactInfoByID(artID));
            curBonusCount++;
            Instantiate(GameFxManager.SharedInstance.GetGameFx("Fx_baoxing"), obj.transform.position, Quaternion.identity);
            yield return new WaitForSeconds(0.5f);

        }
        // Sets appleForNextLevel only when a next stage exists. Otherwise both it and the cost
        // label keep their previous values.
        if (StageManager.SharedInstance.AllStages.ContainsKey(LevelModeResourceManager.levelID + 1))
        {
            this.appleNeededL.text = StageManager.SharedInstance.AllStages[LevelModeResourceManager.levelID + 1].MedalCost.ToString(); ;
            appleForNextLevel = StageManager.SharedInstance.AllStages[LevelModeResourceManager.levelID + 1].MedalCost;
        }
        int curLevelID = LevelModeResourceManager.levelID;
        NGUITools.SetActive(this.endButtons, true);
        // An active tutorial is advanced first. Otherwise the first matching level (3, 5, 10, 15,
        // 18 or 24) whose tag is unfinished starts the "BackToMenu" tutorial. Level 18 also
        // requires hero 3 to have a weapon equipped.
        if (TutorialManager.SharedInstance.IsInTutorialState)
        {
            TutorialManager.SharedInstance.ShowNextStep();
        }
        else if (curLevelID == 3 &&
                (!TutorialManager.SharedInstance.FinishedTutorialTags.Contains("Hero")))
        {
            TutorialManager.SharedInstance.StartTutorial("BackToMenu", 1, null, null);
        }
        else if (curLevelID == 5 &&
                   (!TutorialManager.SharedInstance.FinishedTutorialTags.Contains("Equipment")))
        {
            TutorialManager.SharedInstance.StartTutorial("BackToMenu", 1, null, null);
        }
        else if (curLevelID == 10 &&
                   (!TutorialManager.SharedInstance.FinishedTutorialTags.Contains("EndlessMode")))
        {
            TutorialManager.SharedInstance.StartTutorial("BackToMenu", 1, null, null);
        }
        else if (curLevelID == 15 &&
                   (!TutorialManager.SharedInstance.FinishedTutorialTags.Contains("Task")))
        {
            TutorialManager.SharedInstance.StartTutorial("BackToMenu", 1, null, null);
        }
        else if (curLevelID == 18 &&
                   (!TutorialManager.SharedInstance.FinishedTutorialTags.Contains("Enhance")) &&
                   HeroManager.SharedInstance.AllHeroInfo[3].CurrentWeapon != null)
        {
            TutorialManager.SharedInstance.StartTutorial("BackToMenu", 1, null, null);
        }

        else if (curLevelID == 24 &&
                   (!TutorialManager.SharedInstance.FinishedTutorialTags.Contains("Store")))
        {
            TutorialManager.SharedInstance.StartTutorial("BackToMenu", 1, null, null);
        }
    }

    /// <summary>
    /// The label shows offers left before the increment: 2 on the first death, 1 on the second. The
    /// price label multiplies by the new count, so with a price of 6 it reads 6, then 12.
    /// </summary>
    void StartReborn()
    {
        GameStateManager.isGamePlaying = false;
        this.rebornCountL.text = (2 - this.rebornCount).ToString();
        this.reborn_scoreL.text = ((int)((float)score)).ToString();
        this.rebornCount += 1;
        this.rebornPriceL.text = (this.rebornPrice * this.rebornCount).ToString();
        this.rebornBar.alpha = 1;
        NGUITools.SetActive(this.rebornM, true);
        this.rCD = this.rebornCD;
        isReborn = true;
    }

    /// <summary>
    /// Does nothing while paused. Without enough diamonds, only a message is shown and the
    /// countdown keeps running, so the end menu still opens when it expires. On success, every
    /// object tagged Player is sent "Reborn", then the princess and hero manager are revived and
    /// controls and play state restored.
    /// </summary>
    public void Reborn(GameObject button)
    {
        if (gamePaused) return;
        if (User.Me.CurrentDiamond >= rebornPrice)
        {
            User.Me.SpendDiamond(rebornPrice);
            this.isReborn = false;
            NGUITools.SetActive(rebornM, false);
            GameObject[] battleHeros = GameObject.FindGameObjectsWithTag("Player");
            foreach (GameObject obj in battleHeros)
            {
                obj.SendMessage("Reborn");
            }
            Princess.SharedInstance.StartReborn();
            GameHeroManager.SharedInstance.Reborn();
            NGUITools.SetActive(standB, true);
            NGUITools.SetActive(jumpB, true);
            NGUITools.SetActive(this.pauseB, true);
            this.EnableControlButtons();
            GameStateManager.isGamePlaying = true;
            DataAnalysisManager.SharedInstance.OnPurchase("复活英雄钻石", 1, this.rebornPrice);
        }
        else
        {
            MessageBox.SharedInstance.ShowShortMessage("钻石不足");
        }
    }

    /// <summary>
    /// Does nothing while paused. The end menu is filled in before GetEndlessModeBonus runs, but
    /// the exp label is written after it, because GetEndlessModeBonus sets totalExp. The exp rate
    /// follows the same 3-second rule as ShowVictoryM.
    /// </summary>
    public void ShowEndM()
    {
        if (gamePaused) return;
        GameStateManager.isGamePlaying = false;
        this.StopBGM();
        this.appleNeededL.text = this.endlessAppleNeededNum.ToString();
        this.end_goldL.text = ((int)((float)totalGolds)).ToString();
        this.end_scoreL.text = ((int)((float)score)).ToString();
        this.end_levelL.text = "Lv: " + curLv.ToString();
        this.expBar.fillAmount = restExp / (float)levelExp;
        NGUITools.SetActive(rebornM, false);
        NGUITools.SetActive(endM, true);
        this.GetEndlessModeBonus();
        this.end_expL.text = "+" + this.totalExp;
        this.addExp = 10;
        if (totalExp / addExp > 3)
        {
            addExp = totalExp / 3;
        }
        this.isShowExp = true;
        GameSoundManager.SharedInstance.GetSound("exps").Play();
        // As in ShowLevelModeBonus, the credit section runs inside StartCoroutine, so it credits
        // the full totalExp before Update's animation drains it.
        this.StartCoroutine("ShowEndlessModeBonus");
        DataAnalysisManager.SharedInstance.OnEndlessCompleted();
    }

    /// <summary>
    /// Looks up a bonus tier from the truncated score. The tier's equipmentRanks holds "N" for no
    /// equipment, or '&amp;'-separated grade letters. Its equipmentBonusRates holds
    /// '&amp;'-separated numbers, paired with the grades by position.
    /// </summary>
    void GetEndlessModeBonus()
    {
        EndlessBonusInfo.BonusLevel btl = EndlessBonusInfo.SharedInstance.GetBonusLevelByScore((int)(float)score);
        totalExp = btl.exp;
        this.equipBonusResult.Clear();
        this.artifactBonusResult.Clear();
        List<Grade> gl = new List<Grade>();
        List<int> cl = new List<int>();
        if (!btl.equipmentRanks.Equals("N"))
        {
            string[] gs = btl.equipmentRanks.Split('&');
            foreach (string g in gs)
            {
                switch (g)
                {
                    case "D":
                        gl.Add(Grade.D);
                        break;
                    case "C":
                        gl.Add(Grade.C);
                        break;
                    case "B":
                        gl.Add(Grade.B);
                        break;
                    case "A":
                        gl.Add(Grade.A);
                        break;
                    case "S":
                        gl.Add(Grade.S);
                        break;
                }
            }
            string[] cs = btl.equipmentBonusRates.Split('&');
            foreach (string c in cs)
            {
                int ci = FileHelper.ParseInt(c);
                cl.Add(ci);
            }
        }

        // Candidate i rolls an integer in [100+100i, 200+100i) and succeeds if the roll is below
        // its rate. For example, the first grade with rate 150 rolls 100 to 199, a 50% chance; the
        // second grade rolls 200 to 299. The first success picks a random copy of that grade's
        // equipment and stops.
        for (int i = 0; i < gl.Count; i++)
        {
            if (UnityEngine.Random.Range(100 + 100 * i, 200 + 100 * i) < cl[i])
            {
                List<EquipmentInfo> ql = EquipmentManager.SharedInstance.GetEquipmentListByGrade(gl[i]);
                EquipmentInfo q = ql[UnityEngine.Random.Range(0, ql.Count)].Copy();
                this.equipBonusResult.Add(q);
                break;
            }
        }

        // One random artifact piece is granted with artifactRate percent chance while the user has
        // fewer than 3 endless artifact grants. It is always granted while the "Rank" tutorial is
        // unfinished. The dictionary was cleared above, so this single Add cannot collide.
        if ((UnityEngine.Random.Range(0, 100) < btl.artifactRate && User.Me.ArtifactGetInEndlessMode < 3) ||
            (!TutorialManager.SharedInstance.FinishedTutorialTags.Contains("Rank"))
            )
        {
            int artid = ArtifactManager.SharedInstance.ArtifactList[UnityEngine.Random.Range(0, ArtifactManager.SharedInstance.ArtifactList.Count)].ArtifactID;
            this.artifactBonusResult.Add(artid, 1);
            User.Me.AddArtifactGetTime();
        }
    }

    /// <summary>
    /// Credits the endless rewards outside test mode, then spawns the loot items. Unlike level
    /// mode, it has no star reveal and no initial delay.
    /// </summary>
    IEnumerator ShowEndlessModeBonus()
    {
        if (!GameStateManager.isTest)
        {
            TaskManager.SharedInstance.SetEndlessDailyTask();
            foreach (SoulStoneInfo ss in this.soulstoneBonusResult.Keys)
            {
                User.Me.AddSoulStone(ss.SoulStoneID, this.soulstoneBonusResult[ss]);
            }
            foreach (EquipmentInfo e in this.equipBonusResult)
            {
                User.Me.AddNewEquipment(e);
            }
            foreach (int artid in this.artifactBonusResult.Keys)
            {
                ArtifactManager.SharedInstance.GetArtifactInfoByID(artid).AddPieces(this.artifactBonusResult[artid]);
            }
            User.Me.AddGold(totalGolds);
            User.Me.AddMonsterKillNumber(this.killCount);
            Debuger.Log("Add Endless Exp " + this.totalExp);
            User.Me.AddExp((int)totalExp);
            // The best-score badge appears only when the new score is strictly higher than the
            // stored one. The score is submitted to SetEndlessModeHighScore either way.
            if ((int)(float)score > User.Me.EndlessModeHighScore)
            {
                NGUITools.SetActive(this.bestS, true);
            }
            User.Me.SetEndlessModeHighScore((int)(float)score);
            // Runs after the high-score upload. It saves, then shows the rank-up menu if the rank
            // number dropped from a known previous rank (LastRank other than -1). Otherwise it
            // moves on to the add-friend offer.
            System.Action callBack = () =>
                {

                    ServerDataManager.SharedInstance.SaveGameData();
                    if (RankManager.SharedInstance.LastRank != -1 && RankManager.SharedInstance.CurrentRank < RankManager.SharedInstance.LastRank)
                    {
                        NGUITools.SetActive(rankupM, true);
                        this.rankupM.GetComponent<EndlessModeRankupM>().SetInfo(RankManager.SharedInstance.LastRank, RankManager.SharedInstance.CurrentRank, RankManager.SharedInstance.GoldReward);
                    }
                    else
                    {
                        this.ShowAddFriendM();
                    }
                };
            RankManager.SharedInstance.UploadNewHighScore(callBack);

            DataAnalysisManager.SharedInstance.OnReward(totalGolds, "无尽模式金币奖励");
        }
        int curBonusCount = 0;
        foreach (SoulStoneInfo ssi in this.soulstoneBonusResult.Keys)
        {
            int id = ssi.SoulStoneID;
            GameObject obj = (GameObject)Instantiate(this.soulstoneBonusItem, this.bonusItemBoard.position, Quaternion.identity);
            obj.transform.parent = this.bonusItemBoard;
            obj.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            obj.transform.localPosition = new Vector3(430 - 150 * curBonusCount, 0, 0);
            obj.SetActive(true);
            obj.SendMessage("SetID", id);
            obj.SendMessage("SetNum", this.soulstoneBonusResult[ssi]);
            curBonusCount++;
            Instantiate(GameFxManager.SharedInstance.GetGameFx("Fx_baoxing"), obj.transform.position, Quaternion.identity);
            yield return new WaitForSeconds(0.5f);
        }
        foreach (EquipmentInfo e in this.equipBonusResult)
        {
            int id = e.EquipmentID;
            GameObject obj = (GameObject)Instantiate(this.equipmentBonusItem, this.bonusItemBoard.position, Quaternion.identity);
            obj.transform.parent = this.bonusItemBoard;
            obj.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            obj.transform.localPosition = new Vector3(430 - 150 * curBonusCount, 0, 0);
            obj.SetActive(true);
            obj.SendMessage("SetInfo", e);
            curBonusCount++;
            Instantiate(GameFxManager.SharedInstance.GetGameFx("Fx_baoxing"), obj.transform.position, Quaternion.identity);
            yield return new WaitForSeconds(0.5f);
        }
        foreach (int artID in this.artifactBonusResult.Keys)
        {
            GameObject obj = (GameObject)Instantiate(this.artifactBonusItem, this.bonusItemBoard.position, Quaternion.identity);
            obj.transform.parent = this.bonusItemBoard;
            obj.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            obj.transform.localPosition = new Vector3(430 - 150 * curBonusCount, 0, 0);
            obj.SetActive(true);
            obj.GetComponent<GetArtifact>().getartifact(ArtifactManager.SharedInstance.GetArtifactInfoByID(artID));
            curBonusCount++;
            Instantiate(GameFxManager.SharedInstance.GetGameFx("Fx_baoxing"), obj.transform.position, Quaternion.identity);
            yield return new WaitForSeconds(0.5f);
        }

        NGUITools.SetActive(endButtons, true);
    }

    /// <summary>
    /// Offers to befriend the owner of a hero lent by a stranger. Otherwise it resets the per-game
    /// bonus info.
    /// </summary>
    public void ShowAddFriendM()
    {
        if (EndlessModeManager.SharedInstance.HasLendHero &&
           EndlessModeManager.SharedInstance.LendHeroInfo.IsStrangerHero)
        {
            NGUITools.SetActive(this.addFriendM, true);
            this.addFriendM.GetComponent<EndlessAddFriendM>().SetInfo(EndlessModeManager.SharedInstance.LendHeroInfo,
                EndlessModeManager.SharedInstance.LendHeroInfo.Owner);
        }
        else
        {
            EndlessModeManager.SharedInstance.ResetOneGameBonusInfo();
        }
    }

    /// <summary>
    /// When both ranks fall in the same tier, the result is (oldRank − newRank) × that tier's
    /// diamondPerRank, truncated. For example, going from 120 to 100 at 0.5 gives 10. Otherwise the
    /// loop walks tier IDs from newBtl.levelID through oldBtl.levelID. The first pass adds the span
    /// from newRank to the new tier's rankLimit; later passes add a whole tier's span (its
    /// rankLimit minus the previous tier's) times its rate. Each term is truncated separately.
    /// </summary>
    int GetRankupBonus(int oldRank, int newRank)
    {
        EndlessBonusInfo.RankupBonusLevel oldBtl = EndlessBonusInfo.SharedInstance.GetRankupBonusLevelByRank(oldRank);
        EndlessBonusInfo.RankupBonusLevel newBtl = EndlessBonusInfo.SharedInstance.GetRankupBonusLevelByRank(newRank);
        int levelCount = newBtl.levelID - oldBtl.levelID;
        int golds = 0;
        if (levelCount == 0)
        {
            golds = (int)((float)(oldRank - newRank) * oldBtl.diamondPerRank);
        }
        else
        {
            int count = 0;
            for (int i = newBtl.levelID; i < oldBtl.levelID + 1; i++)
            {
                if (count == 0)
                {
                    golds += (int)((float)(newBtl.rankLimit - newRank) * ((float)newBtl.diamondPerRank));
                }
                else if (count == levelCount)
                {
                    golds += (int)((float)(oldRank - EndlessBonusInfo.SharedInstance.GetRankupBonusLevelByLevelID(oldBtl.levelID - 1).rankLimit) * ((float)oldBtl.diamondPerRank));
                }
                else
                {
                    float diamondPerGold = EndlessBonusInfo.SharedInstance.GetRankupBonusLevelByLevelID(i).diamondPerRank;
                    int levelRankCount = EndlessBonusInfo.SharedInstance.GetRankupBonusLevelByLevelID(i).rankLimit - EndlessBonusInfo.SharedInstance.GetRankupBonusLevelByLevelID(i - 1).rankLimit;
                    golds += (int)((float)levelRankCount * diamondPerGold);
                }
                count++;
            }
        }
        return golds;
    }
    /// <summary>
    /// Counted during the run and credited to User.Me by ShowDieM, ShowLevelModeBonus or
    /// ShowEndlessModeBonus.
    /// </summary>
    public void AddKillCount()
    {
        killCount++;
    }

    public void AddExp(float e)
    {
    }

    /// <summary>
    /// Scaled by GameStateManager.goldRate before adding, so 10 at rate 1.5 adds 15. In the shown
    /// code, only endless mode credits totalGolds.
    /// </summary>
    public void AddGold(float g)
    {
        g *= GameStateManager.goldRate;
        totalGolds += g;
    }
    /// <summary>
    /// Scaled by GameStateManager.scoreRate. It reaches the label on the next Update through
    /// RefreshScore.
    /// </summary>
    public void AddScore(float s)
    {
        s *= GameStateManager.scoreRate;
        score2 += s;
    }
    /// <summary>
    /// Copies score2 into the public score and shows it truncated toward zero.
    /// </summary>
    void RefreshScore()
    {
        score = score2;
        scoreL.text = ((int)((float)score)).ToString();

    }
}
