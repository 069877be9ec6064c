/*
 * One theme button on the world map. Each frame, Update unlocks it (name shown, collider on, cover
 * hidden) once the current stage's theme reaches this button's levelID, and locks it otherwise;
 * the first theme's cover is never changed. Pressing swaps to the select sprite. Releasing opens
 * the stage list for this theme and moves the highlight onto the current stage's tile.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class LevelSelectUI : MonoBehaviour
{
    [SerializeField]
    private GameObject stageList;
    [SerializeField]
    private GameObject selectEffect;
    [SerializeField]
    private Transform[] allStageObjects;
    [SerializeField]
    private GameObject coverEffect;

    private int levelID;
    private string normalSpriteName;
    private string selectSpriteName;


    // Use this for initialization
    private void Start()
    {
        // The ID is parsed from the object name after its first five characters; a name whose tail
        // after that prefix is "12" gives 12, and a tail that is not numeric throws.
        levelID = int.Parse(gameObject.name.Substring(5, gameObject.name.Length - 5));
        // Sprite names follow the theme ID, e.g. theme 12 uses "UI_ditu_12_1" normally and
        // "UI_ditu_12_2" while pressed.
        normalSpriteName = "UI_ditu_" + levelID + "_1";
        selectSpriteName = "UI_ditu_" + levelID + "_2";
    }

    // Update is called once per frame
    private void Update()
    {
        // With no current stage info and CurrentStage at 81, every cover except the first theme's
        // is hidden and nothing else changes.
        if (StageManager.SharedInstance.CurrentStageInfo == null && StageManager.SharedInstance.CurrentStage == 81)
        {
            if (levelID != 1)
            {
                coverEffect.SetActive(false);
            }
            return;
        }
        if (StageManager.SharedInstance.CurrentStageInfo.BelongedThemeID >= levelID)
        {
            transform.FindChild("Name").gameObject.SetActive(true);
            GetComponent<BoxCollider>().enabled = true;
            if (levelID != 1)
            {
                coverEffect.SetActive(false);
            }
        }
        else
        {
            transform.FindChild("Name").gameObject.SetActive(false);
            GetComponent<BoxCollider>().enabled = false;
            if (levelID != 1)
            {
                coverEffect.SetActive(true);
            }
        }
    }

    private void OnPress(bool isDown)
    {
        // During the tutorial step tagged "Stage1", any press event, down or up, opens the list at
        // once, so a single touch is enough.
        if (TutorialManager.SharedInstance.IsInTutorialState && TutorialManager.SharedInstance.CurrentTutorial[1].Tag == "Stage1")
        {
            BigMapUIManager.SharedInstance.ResetStageEffect();
            GetComponent<UISprite>().spriteName = normalSpriteName;
            GetComponent<UIButton>().normalSprite = normalSpriteName;
            stageList.SetActive(true);
            stageList.GetComponent<StageListUI>().RefreshCurrentLevelStageInfo(levelID);
            SetSelectEffect();
            return;
        }
        if (isDown)
        {
            GetComponent<UISprite>().spriteName = selectSpriteName;
            GetComponent<UIButton>().normalSprite = selectSpriteName;
        }
        else
        {
            BigMapUIManager.SharedInstance.ResetStageEffect();
            GetComponent<UISprite>().spriteName = normalSpriteName;
            GetComponent<UIButton>().normalSprite = normalSpriteName;
            stageList.SetActive(true);
            stageList.GetComponent<StageListUI>().RefreshCurrentLevelStageInfo(levelID);
            SetSelectEffect();
        }
    }

    private void SetSelectEffect()
    {
        var currentStage = StageManager.SharedInstance.CurrentStageInfo;
        if (currentStage == null)
        {
            return;
        }
        int order = currentStage.StageIDInLevel;
        // The highlight position is the grid's offset plus the tile for StageIDInLevel, moved down
        // 71 units; the tile index is one less, e.g. stage 3 uses allStageObjects[2].
        selectEffect.transform.localPosition = stageList.transform.FindChild("List").FindChild("BetterGrid").localPosition
                                               + allStageObjects[order - 1].localPosition + new Vector3(0, -71f, 0);
        if (currentStage.BelongedThemeID == levelID)
        {
            selectEffect.SetActive(true);
            // Every fifth stage in a theme (5, 10, ...) gets the boss marker instead of the normal
            // one.
            if (currentStage.StageIDInLevel%5 == 0)
            {
                selectEffect.transform.FindChild("boss").gameObject.SetActive(true);
                selectEffect.transform.FindChild("normal").gameObject.SetActive(false);
            }
            else
            {
                selectEffect.transform.FindChild("boss").gameObject.SetActive(false);
                selectEffect.transform.FindChild("normal").gameObject.SetActive(true);
            }
        }
        else
        {
            selectEffect.SetActive(false);
        }
    }
}
