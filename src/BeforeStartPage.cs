/*
 * Pre-battle page for one stage. AssignStageInfo stores the StageInfo, and RefreshUI fills every
 * label, star sprite and drop icon from it and from the user's team power. The start button checks
 * remaining daily plays and medals, then records the stage ID in LevelModeResourceManager and
 * loads the level scene. The two sweep buttons apply stricter checks, hand the stage to
 * RushResultPageUI, which performs the sweep, and then call RefreshUI again. AssignStageInfo must
 * come before any button click, because every handler reads ThisStageInfo.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class BeforeStartPage : MonoBehaviour
{
    [SerializeField]
    private GameObject closeButton;
    [SerializeField]
    private GameObject startButton;
    [SerializeField]
    private GameObject rushOnceButton;
    [SerializeField]
    private GameObject rush5TimesButton;
    [SerializeField]
    private UILabel passGold;
    [SerializeField]
    private UILabel passExp;
    [SerializeField]
    private UILabel fullStarRecom;
    [SerializeField]
    private GameObject equipPrefab;
    [SerializeField]
    private GameObject stonePrefab;
    [SerializeField]
    private Transform dropListParent;
    [SerializeField]
    private UILabel content;
    [SerializeField]
    private UILabel passNeed;
    [SerializeField]
    private UILabel teamPower;
    [SerializeField]
    private UILabel suggestPower;
    [SerializeField]
    private UILabel challengeTimes;
    [SerializeField]
    private UILabel medalNeedToPlayOnce;
    [SerializeField]
    private UILabel title;
    [SerializeField]
    private UISprite[] stars;
    [SerializeField]
    private UILabel stageName;
    [SerializeField]
    private GameObject rushResultPage;

    /// <summary>
    /// Layout of the drop row: icon n (counting from 0) sits at x = startX + n * deltaX on a fixed
    /// y, e.g. the third icon at -247 + 2 * 132 = 17.
    /// </summary>
    private float startX = -247f;
    private float startY = -286f;
    private float deltaX = 132;


    public StageInfo ThisStageInfo { get; private set; }


    private void Start()
    {
        UIEventListener.Get(closeButton).onClick += (button) => gameObject.SetActive(false);
        UIEventListener.Get(rushOnceButton).onClick += RushOnce;
        UIEventListener.Get(rush5TimesButton).onClick += Rush5Times;
        UIEventListener.Get(startButton).onClick += StageStart;
    }

    private void Update()
    {
    }

    public void AssignStageInfo(StageInfo stage)
    {
        ThisStageInfo = stage;
        RefreshUI();
    }

    public void RefreshUI()
    {
        passGold.text = ThisStageInfo.GoldGet.ToString();
        passExp.text = ThisStageInfo.ExpGet.ToString();
        content.text = ThisStageInfo.StageIntro;
        // The title is the theme followed by the stage's position in it, e.g. theme 3, stage 5
        // gives "3-5".
        title.text = ThisStageInfo.BelongedThemeID + "-" + ThisStageInfo.StageIDInLevel;
        fullStarRecom.text = "五人到达终点并获得" + ThisStageInfo.ScoreNeededToGetStar + "分";
        
        // Shows remaining plays over the daily maximum, e.g. "2/5".
        challengeTimes.text = ThisStageInfo.LeftPlayTimesToday + "/" + ThisStageInfo.MaxPlayedTimeEachDay;
        medalNeedToPlayOnce.text = ThisStageInfo.MedalCost.ToString();

        // Team power is recomputed before it is read, so the comparison below uses the current
        // team.
        User.Me.RefreshTeamPower();
        teamPower.text = User.Me.TeamPower.ToString("0");
        // Red when the team is weaker than the recommended power, green when it is equal or
        // stronger.
        if (User.Me.TeamPower < ThisStageInfo.RecomPower)
        {
            teamPower.color = new Color32(208, 54, 54, 255);
        }
        else
        {
            teamPower.color = new Color32(97, 255, 124, 255);
        }
        suggestPower.text = ThisStageInfo.RecomPower.ToString();

        stageName.text = ThisStageInfo.StageName;

        // The bracketed hex codes are NGUI color markup and [-] ends a color, so only the hero
        // count and the score appear in the same green as the team-power color above.
        passNeed.text = "[61FF7C]" + ThisStageInfo.HeroNumNeededToGetStar
                        + "[-]人到达终点并获得[61FF7C]" + ThisStageInfo.ScoreNeededToGetStar
                        + "[-]分";

        SetCurrentStars(ThisStageInfo.CurrentStar);
        SetDropInfo();
    }


    private void SetDropInfo()
    {
        // Clears the previous stage's icons first, since this runs on every refresh.
        NGUITools.DestroyChildren(dropListParent);
        // i keeps counting across both loops, so the soul stones continue the same row after the
        // equipment.
        var i = 0;
        foreach (var equipID in ThisStageInfo.AllBonusEquipIDList)
        {
            var equipInfo = EquipmentManager.SharedInstance.GetEquipmentInfoByID(equipID);
            var equip = Instantiate(equipPrefab) as GameObject;
            equip.transform.SetParent(dropListParent);
            equip.transform.localScale = new Vector3(1f, 1f, 1f);
            equip.transform.localPosition = new Vector3(startX + i * deltaX, startY, 0);
            equip.GetComponent<DropEquipUI>().AssignEquipInfo(equipInfo);
            i++;
        }
        foreach (var stoneID in ThisStageInfo.AllSoulStoneIDList)
        {
            var stoneInfo = SoulStoneManager.SharedInstance.GetSoulStoneInfoByID(stoneID);
            var stone = Instantiate(stonePrefab) as GameObject;
            stone.transform.SetParent(dropListParent);
            stone.transform.localScale = new Vector3(1f, 1f, 1f);
            stone.transform.localPosition = new Vector3(startX + i * deltaX, startY, 0);
            // A soul stone is shown with the hero head sprite looked up by the stone ID.
            stone.transform.FindChild("icon").gameObject.GetComponent<UISprite>().spriteName = HeroUIUtil.GetHeadSpriteName(stoneID);
            i++;
        }
    }


    private void SetCurrentStars(int num)
    {
        for (var i = 0; i < stars.Length; i++)
        {
            // Lights the first num stars and darkens the rest, e.g. num 2 with three sprites gives
            // bright, bright, dark.
            stars[i].spriteName = i < num ? BigMapUtil.BrightStarSpriteName : BigMapUtil.DarkStarSpriteName;
        }
    }

    private void StageStart(GameObject button)
    {
        // Plays are checked before medals, so when both are short only the plays message appears.
        if (ThisStageInfo.LeftPlayTimesToday <= 0)
        {
            MessageBox.SharedInstance.ShowShortMessage("关卡剩余次数不足");
            return;
        }
        if (User.Me.CurrentMedal < ThisStageInfo.MedalCost)
        {
            MessageBox.SharedInstance.ShowConsumeGuiderMessage("Medal");
            return;
        }
        // The ID is set before StartLoadScene is called, so it is already in place when loading
        // begins.
        LevelModeResourceManager.levelID = ThisStageInfo.StageID;
        LoadSceneManager.SharedInstance.StartLoadScene("LevelModeScene", 0f, 0.05f, true, false);
    }

    private void RushOnce(GameObject button)
    {
        // Sweeping needs CurrentStage above 12, at least one play left, a three-star clear and
        // enough medals; the checks stop at the first failure, each with its own message.
        if (StageManager.SharedInstance.CurrentStage <= 12)
        {
            MessageBox.SharedInstance.ShowNormalMessage("通过12关之后才能扫荡！");
            return;
        }
        if (ThisStageInfo.LeftPlayTimesToday <= 0)
        {
            MessageBox.SharedInstance.ShowShortMessage("关卡剩余次数不足");
            return;
        }
        if (ThisStageInfo.CurrentStar < 3)
        {
            MessageBox.SharedInstance.ShowShortMessage("三星之后才能扫荡");
            return;
        }
        if (User.Me.CurrentMedal < ThisStageInfo.MedalCost)
        {
            MessageBox.SharedInstance.ShowConsumeGuiderMessage("Medal");
            return;
        }
        rushResultPage.SetActive(true);
        rushResultPage.GetComponent<RushResultPageUI>().RushOnce(ThisStageInfo);
        // Redraws the labels after RushResultPageUI has applied the sweep to ThisStageInfo, so
        // they come from its current values.
        RefreshUI();
    }


    private void Rush5Times(GameObject button)
    {
        if (StageManager.SharedInstance.CurrentStage <= 12)
        {
            MessageBox.SharedInstance.ShowNormalMessage("通过12关之后才能扫荡！");
            return;
        }
        // A five-sweep needs five plays left and five times the medal cost, e.g. a cost of 6
        // requires at least 30 medals.
        if (ThisStageInfo.LeftPlayTimesToday < 5)
        {
            MessageBox.SharedInstance.ShowShortMessage("关卡剩余次数不足");
            return;
        }
        if (ThisStageInfo.CurrentStar < 3)
        {
            MessageBox.SharedInstance.ShowShortMessage("三星之后才能扫荡");
            return;
        }
        if (User.Me.CurrentMedal < ThisStageInfo.MedalCost*5)
        {
            MessageBox.SharedInstance.ShowConsumeGuiderMessage("Medal");
            return;
        }
        rushResultPage.SetActive(true);
        rushResultPage.GetComponent<RushResultPageUI>().Rush5Times(ThisStageInfo);
        RefreshUI();
    }
}
