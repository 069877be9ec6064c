/*
 * Holds the run's gameplay state as static fields, mostly multipliers that start at 1 and additive
 * bonuses that start at 0, so any script can read them without a reference. The scene's
 * GameStateManager resets them in Awake, pets then adjust them through SetPetEffect, and Update
 * counts down the timed gold bonuses. The gameStarted property combines three readiness flags, all
 * cleared on reset, so hero actions stay blocked until the hero and resources report ready and no
 * tutorial is playing.
 */
using UnityEngine;

public class GameStateManager : MonoBehaviour
{

    /// <summary>
    /// 敌人积分倍率
    /// </summary>
    public static float monsterScoreRate = 1f;

    /// <summary>
    /// 队员出生了没
    /// </summary>
    public static bool isHeroInitialized = true;
    /// <summary>
    /// 物理攻击倍率
    /// </summary>
    public static float teamAtkRate = 1f;
    /// <summary>
    /// 物理受伤倍率
    /// </summary>
    public static float teamHurtRate = 1f;
    /// <summary>
    /// 落伤倍率
    /// </summary>
    public static float fallenDamageRate = 1f;
    /// <summary>
    /// 治疗倍率
    /// </summary>
    public static float healSkillRate = 1f;

    /// <summary>
    /// 敌人受伤倍率
    /// </summary>
    public static float monsterHurtRate = 1f;
    /// <summary>
    /// 经验倍率
    /// </summary>
    public static float expRate = 1f;
    /// <summary>
    /// 金币倍率
    /// </summary>
    public static float goldRate = 1f;
    /// <summary>
    /// 英雄血量倍率
    /// </summary>
    public static float heroHPRate = 1f;
    /// <summary>
    /// 对战CD
    /// </summary>
    public static float skillCDRate = 1f;
    /// <summary>
    /// 积分倍率
    /// </summary>
    public static float scoreRate = 1f;
    /// <summary>
    /// 复活价格倍率
    /// </summary>
    public static float rebornPriceRate = 1f;

    public static float jumpScore = 50f;

    private static GameStateManager instance;

    /// <summary>
    /// Awake normally sets the instance; the lookup by GameObject name is a fallback for access
    /// before Awake has run.
    /// </summary>
    public static GameStateManager SharedInstance {
        get {
            if (instance == null) {
                instance = GameObject.Find ("GameStateManager").GetComponent<GameStateManager> ();
            }
            return instance;
        }
    }

    public static bool isTest = false;

    public static bool isGamePlaying = false;

    public static bool isGameScene = false;

    /// <summary>
    /// Set this flag true on select sence;
    /// Set this flag false on resource done;
    /// </summary>
    public static bool tutorialPlaying = false;

    public GameMode gameMode = GameMode.EndlessMode;

    public SceneType sceneType;

    public static GameMode curGameMode;

    public static SceneType curSceneType;

    public static bool heroReady = false;

    public static bool resourceReady = false;

    /// <summary>
    /// 游戏是否已开始(是否能使用英雄技能) 条件： 1 tutorial 已结束 2 英雄已初始化 3 城镇场景已加载完成
    /// </summary>
    /// <value><c>true</c> if game started; otherwise, <c>false</c>.</value>
    public static bool gameStarted {
        // Example: with heroReady and resourceReady both true but tutorialPlaying true, this is
        // false.
        get { return heroReady && resourceReady && !tutorialPlaying; }
    }

    public static bool levelModeFailed = false;

    public static int monsterLevel = 0;

    public static bool autoGold = false;

    public static bool doubleGold = false;

    /// <summary>
    /// 队伍获得的护甲加成
    /// </summary>
    public static float teamArmor = 0f;

    public static float mageTeamAtkRate = 0f;

    public static float warriorTeamAtkRate = 0f;

    public static float priestTeamAtkRate = 0f;
    public static float acherTeamAtkRate = 0f;
    /// <summary>
    /// 队伍获得的加血速度
    /// </summary>
    public static float teamRegeRate = 0f;

    public static float teamLifeStealRate = 0f;

    public static int heroEggCD = 0;

    public static float monsterHPDecayRate = 0f;

    public static float monsterDamageDecayRate = 0f;


    public static bool heroRebornEffectOn = false;

    public static bool heroRebornEffectOn2 = false;

    public static float heroRebornHPAmount = 0f;

    public static float heroRebornHPAmount2 = 0f;

    public static bool shareDamageEffectOn = false;

    public static float shareDamageRate = 0f;

    public static bool isPlayingSuperSkill = false;

    public static bool isFighting = false;

    public static bool princessArtifactBuffOn = false;

    public static bool hasJumpScore = false;

    /// <summary>
    /// Remaining seconds for the autoGold and doubleGold flags; Update decrements them.
    /// </summary>
    private float autoGoldTime = 0f;
    private float doubleGoldTime = 0f;

    private int curForm = 0;

    void Awake ()
    {
        instance = this;
     
        // Running the reset in Awake means the values from the previous run are replaced before
        // any Start method reads them.
        InitializeData ();
    }

    void Start ()
    {

    }

    private void InitializeData ()
    {
        isGamePlaying = true;
        heroReady = false;
        resourceReady = false;
        tutorialPlaying = false;
        curGameMode = gameMode;
        // In LevelMode, curSceneType is not overwritten and keeps its previous value.
        if (curGameMode != GameMode.LevelMode) {
         
            curSceneType = sceneType;
        }
        
        levelModeFailed = false;

        monsterLevel = 0;
        healSkillRate = 1f;

        monsterScoreRate = 1f;

        mageTeamAtkRate = 0f;
        warriorTeamAtkRate = 0f;
        priestTeamAtkRate = 0f;
        acherTeamAtkRate = 0f;
        // Initialize hero ready flag
        isHeroInitialized = true;

        autoGold = false;
        doubleGold = false;

        teamArmor = 0f;

        teamAtkRate = 1f;

        teamRegeRate = 0f;

        teamLifeStealRate = 0f;

        teamHurtRate = 1f;

        fallenDamageRate = 1f;

        heroEggCD = 0;

        monsterHPDecayRate = 0f;

        monsterDamageDecayRate = 0f;

        monsterHurtRate = 1f;

        expRate = 1f;

        goldRate = 1f;

        heroHPRate = 1f;

        skillCDRate = 1f;

        scoreRate = 1f;

        rebornPriceRate = 1f;

        heroRebornEffectOn = false;

        shareDamageEffectOn = false;

        princessArtifactBuffOn = false;

        isPlayingSuperSkill = false;

        isFighting = false;

        autoGoldTime = 0f;

        doubleGoldTime = 0f;

        curForm = 0;

        hasJumpScore = false;
    }

    public void SetPetEffect (int petID)
    {
        // PetCurrentExtraScore is treated as a percentage: a value of 15 raises scoreRate by 0.15.
        scoreRate += PetManager.SharedInstance.AllPetInfo [petID].PetCurrentExtraScore / 100f;
        // Each case adds to the current value, so calling this twice for the same pet stacks the
        // effect; for example pet 2 takes expRate from 1 to 1.2, then to 1.4.
        switch (petID) {
        case 1: // 团队受伤率-20%
            fallenDamageRate -= 0.2f;
            break;
        case 2: // 团队经验获取+20%
            expRate += 0.2f;
            break;
        case 3: // 团队技能CD-10%
            skillCDRate -= 0.1f;
            break;
        case 4: // 击败的敌人的积分+20%
            monsterScoreRate += 0.2f;
            break;
        case 5:
            hasJumpScore = true;

            break;
        case 6: // 团队每局获得的金币+20%
            goldRate += 0.2f;
            break;

        }
    }

    // Update is called once per frame
    void Update ()
    {

        // Time.deltaTime is scaled by Time.timeScale, so the countdown freezes while the game is
        // paused. The flag turns off on the first frame after the time reaches zero or below.
        if (autoGold) {
            if (autoGoldTime > 0f) {
                autoGoldTime -= Time.deltaTime;
            } else {
                autoGold = false;
            }
        }
        if (doubleGold) {
            if (doubleGoldTime > 0f) {
                doubleGoldTime -= Time.deltaTime;
            } else {
                doubleGold = false;
            }
        }

     
    }

    /// <summary>
    /// Example: StartAutoGold(5) keeps autoGold true for about five seconds of game time, then
    /// Update clears it.
    /// </summary>
    public void StartAutoGold (float t)
    {
        autoGoldTime = t;
        autoGold = true;
    }

    private void StartDoubleGold (float t)
    {
        doubleGoldTime = t;
        doubleGold = true;
    }

    public void BornSlow ()
    {
        if (!isPlayingSuperSkill) {
        }
    }

    private void BornSlowEnd ()
    {
        // Time scale is left alone while a super skill is playing.
        if (!isPlayingSuperSkill) {
            Time.timeScale = 1.0f;
        }
    }
}
